using UnityEngine;
using Xunit;

public class ExampleStoryTest : GameTest
{
    [Fact]
    public void PlayerJoinsAbsorbsAndShootsTheFunctionAtTheCube()
    {
        Host.Managers();
        var bullet = Loop.MarkAsset(new GameObject("Bullet", typeof(BoxCollider), typeof(MeshRenderer), typeof(Rigidbody), typeof(BulletCollider)));
        bullet.GetComponent<BoxCollider>().isTrigger = true;
        Resources.Register("Bullets/Data/Bullet", bullet);
        Host.Floor(new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40));
        var pick = Host.Pedestal(new Vector3(3, 0, 1.5f), Host.Function("addition", "x+c1", "", 2));
        var cube = Host.NumberedCube("StaticCube", 4, new Vector3(3, 0.5f, 8));
        var player = Host.Join(Host.PlayerPrefab(), 1, new Vector3(0, 0.5f, 0));
        Loop.Run(0.5f);
        Assert.Equal("4", Host.Face(cube));

        player.GetComponent<Movimiento>().OnMove(Host.Press(new Vector2(1, 0)));
        Loop.Run(0.5f);
        player.GetComponent<Movimiento>().OnMove(Host.Press(Vector2.zero));
        Assert.Equal(3f, player.transform.position.x, 2);

        player.GetComponentInChildren<BulletEat>().OnThrowFunctionPress(Host.Press());
        Loop.Run(1f);
        Assert.Equal("x+2", Host.HudFunction(1));
        Assert.True(pick.isInsidePlayer);

        player.GetComponent<Shoot>().ShootBullet(Host.Press());
        Loop.Run(1f);
        Assert.Equal("6", Host.Face(cube));
        Assert.Equal(16, GameObject.Find("EnergyManager1").GetComponent<EnergyController>().GetEnergyBars());
    }
}
