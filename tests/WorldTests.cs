/*
 * Checks the world around the player: trigger and locked doors, the random lamp setup and sounds
 * spawned by name. Each test starts a fresh level and runs frames before asserting on objects
 * found by name, colours and positions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
    [Fact]
    public void ATriggerDoorOpensOnceWhenThePlayerWalksIntoIt()
    {
        Level level = Play.Start();
        Door door = level.doors[0];
        // Walking forward for 60 frames carries the player into door 0's trigger.
        Controls.Move(1, 0, 60);
        Assert.True(door.open);
        Assert.True(GameObject.Find("door"));
        Host.Frames(20);
        Assert.Equal(door.openPoint[1].position, door.doors[1].position);
        Assert.Equal(Color.green, door.doorFrame.GetComponent<Renderer>().material.GetColor("_EmissionColor"));
        Assert.Null(door.doors[0].GetComponent<NavMeshObstacle>());
        // Once open, the door drops its obstacle and its trigger collider, so it cannot fire
        // again.
        Assert.Null(door.GetComponent<Collider>());
    }

    [Fact]
    public void ALockedDoorOpensTwoSecondsAfterItsEnemiesAreDead()
    {
        Level level = Play.Start();
        Door door = level.doors[1];
        foreach (EnemyBehaviour enemy in level.enemies)
        {
            enemy.TakeDamage(100);
        }
        // With every enemy dead the door is still shut at 100 frames and open by 130.
        Host.Frames(100);
        Assert.False(door.open);
        Host.Frames(30);
        Assert.True(door.open);
        Assert.True(GameObject.Find("error"));
        level = Level.Build();
        // An empty enemy list counts as all dead, so the door opens by frame 102.
        level.doors[1].myEnemies = new GameObject[0];
        Host.Frames(102);
        Assert.True(level.doors[1].open);
    }

    [Fact]
    public void AQuarterOfTheLampsGoAndOfTheRestHalfFlickerAndHalfBurnBrighter()
    {
        int removed = 0, flicker = 0, bright = 0;
        // The lamp setup is random, so eight runs are pooled and the ranges are wide.
        for (int i = 0; i < 8; i++)
        {
            Level level = Play.Start();
            Host.Frames(60);
            // A destroyed lamp converts to false and counts as removed.
            removed += level.lamps.Count(l => !l);
            foreach (float intensity in level.lamps.Where(l => l).Select(l => l.GetComponent<Light>().intensity))
            {
                // Intensity at most 1 counts as flickering; between 1.25 and 2 counts as brighter.
                Assert.True(intensity <= 1 || (intensity >= 1.25f && intensity <= 2));
                flicker += intensity <= 1 ? 1 : 0;
                bright += intensity > 1 ? 1 : 0;
            }
        }
        Assert.InRange(removed, 5, 30);
        Assert.InRange(flicker, 8, 40);
        Assert.InRange(bright, 8, 40);
    }

    [Fact]
    public void PlaySoundPlaysTheNamedClipAtAPointAndNothingForAnEmptyOrUnknownName()
    {
        Play.Start();
        int count = Host.Count;
        SoundManager.Instance.PlaySound("", Vector3.zero, 1, 1);
        SoundManager.Instance.PlaySound("unknown", Vector3.zero, 1, 1);
        // An empty or unknown name adds no object.
        Assert.Equal(count, Host.Count);
        SoundManager.Instance.PlaySound("door", new Vector3(1, 2, 3), 0.5f, 4);
        AudioSource sound = GameObject.Find("door").GetComponent<AudioSource>();
        Assert.Equal("door", sound.clip.name);
        Assert.Equal(new Vector3(1, 2, 3), sound.transform.position);
        Assert.Equal(0.5f, sound.volume);
        Assert.True(sound.isPlaying);
        Host.Frames(30);
        // The sound object is gone within 30 frames.
        Assert.Null(GameObject.Find("door"));
    }
}
