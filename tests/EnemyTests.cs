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
        Play.Fire(2);
        Host.Frames(20);
        Assert.Equal(100 - 20 * 1.5f, enemy.life);
    }
}
