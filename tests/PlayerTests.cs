using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void AShotThatAmmoCanPayForFires()
    {
        FPSController p = Play.Start().player;
        p.currentAmmo = 0;
        Host.Frames(20);
        Play.Fire(2);
        Assert.True(GameObject.Find("Bolt0"));
        p.GetWeapon(2);
        p.currentAmmo = 10;
        Host.Frames(60);
        Play.Fire(2);
        Assert.True(GameObject.Find("Bolt2"));
        Assert.Equal(0, p.currentWeapon);
    }

    [Fact]
    public void FiveHitsOfTwentyKillThePlayerWhoThenTakesNoInput()
    {
        FPSController p = Play.Start().player;
        for (int i = 0; i < 5; i++)
        {
            p.TakeDamege(20, Vector3.zero);
        }
        Assert.True(p.deathObj.activeSelf);
        Play.Move(1, 0, 20);
        Assert.Equal(0, p.transform.position.z);
    }
}
