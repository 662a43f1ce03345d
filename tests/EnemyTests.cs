/*
 * Drives enemies through whole frames of a freshly started level: each test places, damages or
 * outranges an enemy, runs a fixed number of frames with Host.Frames and asserts on life,
 * position, agent destination or objects found by name. The player starts at (0, 1.55, 0) facing
 * +z, so an enemy put at z 6 or 8 stands straight ahead of him.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void PlayerShotOnAWeakSpotTakesOneAndAHalfTimesItsDamage()
    {
        Level level = Play.Start();
        EnemyBehaviour enemy = level.enemies[1];
        enemy.transform.position = new Vector3(0, 1.55f, 6);
        Host.Frames(20);
        // Firing at an enemy lifted to 1.55 is expected to strike a weak spot: a 20 damage shot
        // counts 1.5 times, so life goes from 100 to 70.
        Controls.Fire(2);
        Host.Frames(20);
        Assert.Equal(100 - 20 * 1.5f, enemy.life);
    }

    [Fact]
    public void EnemiesWaitBeyondThirtyUnitsThenHeadForTheirOwnDistanceFromThePlayerInSight()
    {
        Level level = Play.Start();
        Vector3 start = level.enemies[2].transform.position;
        Controls.Move(1, 0, 60);
        // After 60 frames the player is still too far for enemy 2, which has not moved at all.
        Assert.Equal(start, level.enemies[2].transform.position);
        Controls.Move(1, 0, 100);
        Host.Frames(5);
        Transform player = level.player.transform;
        for (int i = 0; i < 3; i++)
        {
            float distance = Vector3.Distance(level.enemies[i].GetComponent<NavMeshAgent>().destination, player.position);
            // Each enemy keeps its own band: enemy 0 aims 4 to 10 units from the player, enemy 1 9
            // to 15, enemy 2 14 to 20.
            Assert.InRange(distance, 4 + 5 * i, 10 + 5 * i);
            Vector3 away = level.enemies[i].transform.position - player.position;
            // The graphic's forward must lie within one degree of the flat line from the player to
            // the enemy.
            Assert.True(Vector3.Angle(level.enemies[i].myGraphic.transform.forward, new Vector3(away.x, 0, away.z)) < 1);
        }
    }

    [Fact]
    public void AnEnemyThatCannotSeeThePlayerWalksAtHim()
    {
        Level level = Play.Start();
        // This spot is chosen so that the enemy has no line of sight, and its agent is then sent
        // to the player's own position.
        level.enemies[1].transform.position = new Vector3(-10, 1.55f, 14);
        Host.Frames(2);
        Assert.Equal(level.player.transform.position, level.enemies[1].GetComponent<NavMeshAgent>().destination);
    }

    [Fact]
    public void AnEnemyInSightShootsOncePerCooldownAndItsProjectileHurtsThePlayer()
    {
        Level level = Play.Start();
        level.enemies[0].transform.position = new Vector3(0, 1.55f, 6);
        Host.Frames(40);
        // Life starts at 100, so 90 means exactly one 10 damage projectile landed in these 40
        // frames.
        Assert.Equal(90, level.player.currentLife);
    }

    [Fact]
    public void AnEnemyAtZeroLifeDiesIntoDebrisThatIsGoneFourSecondsLater()
    {
        EnemyBehaviour enemy = Play.Start().enemies[0];
        HitArea body = enemy.transform.Find("Body").GetComponent<HitArea>();
        body.TakeDamage(60);
        Assert.Equal(40, enemy.life);
        // 60 then 40 brings life to zero, and one frame later the enemy is destroyed, leaving a
        // death sound.
        body.TakeDamage(40);
        Host.Frames(1);
        Assert.True(!enemy);
        Assert.True(GameObject.Find("death"));
        Host.Frames(100);
        Assert.True(enemy.bodyParts[1].transform.position.y < 0);
        // The debris pivot still exists at 195 frames and is gone at 205, which brackets its
        // removal.
        Host.Frames(95);
        Assert.True(enemy.partsPivot);
        Host.Frames(10);
        Assert.True(!enemy.partsPivot);
    }

    [Fact]
    public void ASuicideEnemyRunsAtThePlayerStopsWithinFourUnitsAndExplodesASecondLater()
    {
        Level level = Play.Start();
        EnemyBehaviour enemy = level.enemies[3];
        enemy.transform.position = new Vector3(0, 1.55f, 8);
        Host.Frames(70);
        Assert.Equal(EnemyBehaviour.EnemyState.none, enemy.myState);
        // Starting at z 8, the enemy stops between 3.5 and 4 units short of the player, still
        // unhurt at 100.
        Assert.InRange(enemy.transform.position.z, 3.5f, 4);
        Assert.True(GameObject.Find("monster1"));
        Assert.Equal(100, level.player.currentLife);
        Host.Frames(50);
        Assert.True(!enemy);
        Assert.True(GameObject.Find("Explosion"));
        // The explosion costs the player 40 life.
        Assert.Equal(60, level.player.currentLife);
    }

    [Fact]
    public void ASuicideEnemyKilledByDamageStillExplodesButHurtsOnlyInsideItsTrigger()
    {
        Level level = Play.Start();
        // Killed far from the player, the enemy still spawns its explosion, but the player is
        // outside the trigger and keeps all 100 life.
        level.enemies[3].TakeDamage(100);
        Host.Frames(1);
        Assert.True(GameObject.Find("explosion4"));
        Assert.Equal(100, level.player.currentLife);
    }
}
