/*
 * Exercises the first-person player through simulated input and frames: each test starts a fresh
 * level, moves, turns, fires, switches weapons or takes damage, then checks position, angles,
 * ammo, life, materials and spawned objects. Weapon ownership is saved through PlayerPrefs, so it
 * carries from one level build to the next unless RESETSAVE is set, which Play.Start does.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void StartKeepsTheMenuMusicThroughTheUnloadThenRemovesItAndSetsTheScene()
    {
        // Building without Play.Start lets the menu music be seen before the first frame removes
        // it.
        Level level = Level.Build();
        Assert.True(GameObject.Find("MenuMusic"));
        Host.Frames(1);
        FPSController p = level.player;
        Assert.False(GameObject.Find("MenuMusic"));
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal(p.symbols[0], p.symbolMesh.GetComponent<Renderer>().material.GetTexture("_MainTex"));
        Assert.Equal(Color.green, p.lifeBarMatMesh.GetComponent<Renderer>().material.GetColor("_Color"));
        Assert.Equal(p.noDamageColor, p.damageIndicators[3].color);
        Assert.True(GameObject.Find("Wall").GetComponent<Renderer>().isPartOfStaticBatch);
    }

    [Fact]
    public void MovingIsEasedNoFasterOnADiagonalHeldUpByTheFloorAndStoppedByWalls()
    {
        Transform p = Play.Start().player.transform;
        Controls.Move(1, 0, 2);
        // Two frames of forward input move only 0.01 to 0.05 units, so the speed eases in rather
        // than jumping to full.
        Assert.InRange(p.position.z, 0.01f, 0.05f);
        Controls.Move(1, 0, 18);
        float straight = p.position.z;
        p = Play.Start().player.transform;
        Controls.Move(1, 1, 20);
        // Twenty frames on a diagonal cover the same distance, to two places, as twenty frames
        // straight ahead.
        Assert.Equal(straight, Vector3.Distance(p.position, new Vector3(0, 1.55f, 0)), 2);
        Controls.Move(-1, 0, 300);
        Assert.Equal(1.55f, p.position.y, 2);
        // Backing up for 300 frames ends against a wall between z -9.3 and -9.6, with height held
        // at 1.55 by the floor.
        Assert.InRange(p.position.z, -9.6f, -9.3f);
    }

    [Fact]
    public void TheMouseTurnsThePlayerAndTiltsTheCameraWithinItsLimits()
    {
        FPSController p = Play.Start().player;
        Controls.Turn(10, 100);
        Host.Frames(100);
        Assert.Equal(30, p.transform.eulerAngles.y, 2);
        // The large mouse input drives pitch to -40 one way and to 45 the other, the two limits
        // the test holds it to.
        Assert.Equal(-40, p.myCamera.transform.localEulerAngles.x, 2);
        Controls.Turn(0, -100);
        Host.Frames(100);
        Assert.Equal(45, p.myCamera.transform.localEulerAngles.x, 2);
    }

    [Fact]
    public void FiringPaysAmmoOncePerCooldownShootingFromTheMuzzleTowardTheCrosshair()
    {
        FPSController p = Play.Start().player;
        p.GetWeapon(1);
        Host.Frames(10);
        Host.Hold(0);
        Host.Frames(2);
        // Ammo starts full at 100 and one shot of weapon 1 costs 2.
        Assert.Equal(98, p.currentAmmo);
        Assert.Equal("Shot", p.handAnimator.state);
        Assert.True(Vector3.Distance(p.handPivot.transform.position, p.points[1].position) < 0.05f);
        Assert.True(p.shotPoint.Find("ShotParticle1"));
        Assert.True(GameObject.Find("Bolt1").transform.forward.z > 0.99f);
        Host.Frames(3);
        // Three frames later the cooldown still blocks a shot; ten frames after that two more
        // shots have cost 4.
        Assert.Equal(98, p.currentAmmo);
        Host.Frames(10);
        Assert.Equal(94, p.currentAmmo);
        p.currentAmmo = 1;
        Host.Frames(6);
        // One ammo cannot pay a 2 ammo shot, so the player falls back to weapon 0.
        Assert.Equal(0, p.currentWeapon);
        Host.Frames(30);
        Assert.Null(p.shotPoint.Find("ShotParticle1"));
    }

    [Fact]
    public void AShotThatAmmoCanPayForFires()
    {
        FPSController p = Play.Start().player;
        p.currentAmmo = 0;
        Host.Frames(20);
        Controls.Fire(2);
        // Weapon 0 still fires with no ammo.
        Assert.True(GameObject.Find("Bolt0"));
        p.GetWeapon(2);
        p.currentAmmo = 10;
        Host.Frames(60);
        Controls.Fire(2);
        Assert.True(GameObject.Find("Bolt2"));
        // Ten ammo pays one shot of weapon 2, after which the player is back on weapon 0.
        Assert.Equal(0, p.currentWeapon);
    }

    [Fact]
    public void KeysSwitchOnlyToAnOwnedWeapon()
    {
        FPSController p = Play.Start().player;
        // Weapon 1 is not owned, so the key leaves weapon 0 selected.
        Controls.Key(KeyCode.Alpha2);
        Assert.Equal(0, p.currentWeapon);
        p.GetWeapon(2);
        Controls.Key(KeyCode.Alpha1);
        Assert.Equal(0, p.currentWeapon);
        Controls.Key(KeyCode.Alpha3);
        Assert.Equal(2, p.currentWeapon);
    }

    [Fact]
    public void AHitLightsTheIndicatorOnItsSideWhichFades()
    {
        FPSController p = Play.Start().player;
        // Hits from in front, behind, left and right light indicators 0, 1, 2 and 3 in turn; four
        // hits of 10 leave 60 life.
        Vector3[] from = { new Vector3(0, 0, 5), new Vector3(0, 0, -5), new Vector3(-5, 0, 0), new Vector3(5, 0, 0) };
        for (int i = 0; i < 4; i++)
        {
            p.TakeDamege(10, p.transform.position + from[i]);
            Assert.Equal(p.damageColor, p.damageIndicators[i].color);
            Assert.True(GameObject.Find("hurt"));
            Host.Frames(200);
            Assert.Equal(0, p.damageIndicators[i].color.a, 2);
        }
        Assert.Equal(60, p.currentLife);
    }

    [Fact]
    public void FiveHitsOfTwentyKillThePlayerWhoThenTakesNoInput()
    {
        FPSController p = Play.Start().player;
        for (int i = 0; i < 5; i++)
        {
            // Five hits of 20 take all 100 life.
            p.TakeDamege(20, Vector3.zero);
        }
        Assert.True(p.deathObj.activeSelf);
        Controls.Move(1, 0, 20);
        Assert.Equal(0, p.transform.position.z);
    }

    [Fact]
    public void PickupsAddUpToTheMaximumAndAreRefusedWhenFull()
    {
        FPSController p = Play.Start().player;
        // Both pickups are refused while life and ammo are full.
        Assert.False(p.GetLife());
        Assert.False(p.GetAmmo());
        Assert.True(GameObject.Find("sound4"));
        p.currentLife = 50;
        p.currentAmmo = 80;
        Assert.True(p.GetLife());
        Assert.True(p.GetAmmo());
        // A life pickup adds 35 to 50; ammo is capped at 100 from 80.
        Assert.Equal(85, p.currentLife);
        Assert.Equal(100, p.currentAmmo);
    }

    [Fact]
    public void OwnedWeaponsOutlastTheRunNoLoadTakesOneAwayAndRESETSAVEWipesThem()
    {
        Play.Start().player.GetWeapon(2);
        FPSController p = Level.Build().player;
        Host.Frames(1);
        Controls.Key(KeyCode.Alpha3);
        Assert.Equal(2, p.currentWeapon);
        // Marking the weapon unowned and loading does not take it away; Alpha3 still selects it.
        PlayerPrefs.SetString("Weapon2", "False");
        p.Load();
        Controls.Key(KeyCode.Alpha1);
        Controls.Key(KeyCode.Alpha3);
        Assert.Equal(2, p.currentWeapon);
        PlayerPrefs.SetString("Weapon2", "True");
        // Play.Start sets RESETSAVE, which wipes the owned weapon.
        p = Play.Start().player;
        Controls.Key(KeyCode.Alpha3);
        Assert.Equal(0, p.currentWeapon);
    }

    [Fact]
    public void TheBarsSymbolAndHandFollowLifeAmmoWeaponAndCooldown()
    {
        FPSController p = Play.Start().player;
        p.currentLife = 50;
        p.currentAmmo = 0;
        p.GetWeapon(2);
        Host.Frames(1);
        Material symbol = p.symbolMesh.GetComponent<Renderer>().material, hand = p.handMesh.GetComponent<Renderer>().material;
        // Life 50 gives a bar offset of 0.25 and ammo 0 gives 0.5.
        Assert.Equal(0.25f, p.lifeBarMatMesh.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").y, 3);
        Assert.Equal(0.5f, p.ammoBarMatMesh.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").y, 3);
        Assert.Equal(p.symbols[2], symbol.GetTexture("_MainTex"));
        Assert.Equal(p.symbolColors[2], symbol.GetColor("_EmissionColor"));
        // The hand glow starts dim after the switch and reaches the weapon's symbol colour within
        // 50 frames.
        Assert.True(hand.GetColor("_EmissionColor").a < 0.3f);
        Host.Frames(50);
        Assert.Equal(p.symbolColors[2], hand.GetColor("_EmissionColor"));
    }

    [Fact]
    public void EscapeQuits()
    {
        Play.Start();
        Controls.Key(KeyCode.Escape);
        Assert.True(Host.Quit);
    }
}
