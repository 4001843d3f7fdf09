using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    [Fact]
    public void RotateFrontRollsTheCubeOneEdgeForwardAndAWallBlocksIt()
    {
        EnemyScene.Players(new Vector3(20, 0.5f, -20));
        var enemy = EnemyScene.Cube(null, 4, Vector3.zero);
        enemy.SetActive(true);
        var body = EnemyScene.Body(enemy);
        var rotation = enemy.transform.GetChild(0).GetComponent<CubeRotation>();
        Vector3 start = body.position;
        float side = body.localScale.x;

        rotation.RotateFront();
        Loop.Run(0.5f);
        Assert.Equal(start.z + side, body.position.z, 3);
        Assert.Equal(start.y, body.position.y, 3);
        Assert.Equal(start.x, body.position.x, 3);
        Assert.Equal(Vector3.zero, body.parent.localEulerAngles);
        Assert.True(rotation.HipoteticalRotateFront(body.position));

        Host.Floor(body.position + new Vector3(0, 0.5f, side * 1.5f), new Vector3(4, 2, 1));
        Assert.False(rotation.HipoteticalRotateFront(body.position));
        Assert.True(rotation.HipoteticalRotateBack(body.position));
    }

    [Fact]
    public void ScaryCubeRollsAwayFromANearPlayer()
    {
        Random.InitState(3);
        var player = EnemyScene.Players(new Vector3(0, 0.5f, -3))[0];
        var enemy = EnemyScene.Cube(typeof(ScaryCube), 4, Vector3.zero);
        enemy.SetActive(true);
        float before = EnemyScene.Flat(EnemyScene.Body(enemy).position, player.transform.position);
        Loop.Run(2f);
        Assert.True(EnemyScene.Flat(EnemyScene.Body(enemy).position, player.transform.position) >= before + 2f);
    }

    [Theory]
    [InlineData(5, true)]
    [InlineData(-6, true)]
    [InlineData(4, false)]
    public void ScaryCubeNivel1ChasesWhenItsNumberIsFiveOrMoreAndFleesOtherwise(float number, bool chases)
    {
        Random.InitState(3);
        var player = EnemyScene.Players(new Vector3(0, 0.5f, -5.5f))[0];
        var enemy = EnemyScene.Cube(typeof(ScaryCubeNivel1), number, Vector3.zero);
        enemy.SetActive(true);
        Assert.True(Loop.RunUntil(() => enemy.transform.GetChild(1).childCount == 2, 3f)); // the exclamation shows it saw the player
        float before = EnemyScene.Flat(EnemyScene.Body(enemy).position, player.transform.position);
        Loop.Run(1f);
        float after = EnemyScene.Flat(EnemyScene.Body(enemy).position, player.transform.position);
        Assert.True(chases ? after < before - 1.5f : after > before + 1.5f, $"{before} -> {after}");
    }

    [Fact]
    public void TreeCubeJumpsToItsSpotThenOntoThePlayerWithAnExplosion()
    {
        var player = EnemyScene.Players(new Vector3(53, 0.5f, 2))[0];
        var zone = Host.Root("Zone", typeof(BoxCollider), typeof(ConditionZone));
        zone.transform.position = player.transform.position;
        zone.GetComponent<BoxCollider>().isTrigger = true;
        zone.SetActive(true);
        var enemy = EnemyScene.Cube(typeof(TreeCube), 4, new Vector3(44, 0, 0));
        enemy.GetComponent<TreeCube>().condition = zone.GetComponent<ConditionZone>();
        enemy.SetActive(true);
        var body = EnemyScene.Body(enemy);

        Loop.Run(1.4f);
        Assert.Equal(44f, body.position.x, 3);
        Assert.True(Loop.RunUntil(() => EnemyScene.Clones("Explosion").Length == 1, 6f));
        Assert.Equal(new Vector3(50, 0, 0), EnemyScene.Clones("Explosion")[0].transform.position);
        Assert.Equal(50f, body.position.x, 3);
        Assert.True(Loop.RunUntil(() => EnemyScene.Clones("Explosion").Length == 2, 3f));
        Assert.Equal(53f, body.position.x, 1);
        Assert.Equal(2f, body.position.z, 1);
    }

    [Fact]
    public void JumpsLandsOnThePlayerAndLeavesCracksThatFade()
    {
        EnemyScene.Players(new Vector3(3, 0.5f, 2));
        var enemy = EnemyScene.Cube(typeof(Jumps), 4, Vector3.zero);
        enemy.transform.SetParent(new GameObject("Enemies").transform);   // the jump keeps to its container's height
        enemy.SetActive(true);
        float side = EnemyScene.Body(enemy).localScale.x;

        Assert.True(Loop.RunUntil(() => EnemyScene.Clones("Crack").Length == 1, 3f));
        var crack = EnemyScene.Clones("Crack")[0];
        Assert.Equal(3f - 0.085f, crack.transform.position.x, 2);
        Assert.Equal(2f, crack.transform.position.z, 2);
        Assert.Equal(3 * side, crack.transform.localScale.x, 3);
        Assert.Single(EnemyScene.Clones("CrackBlack"));
        Loop.Run(0.5f);
        Assert.True(crack.GetComponent<Renderer>().material.GetFloat("Size") > 0.4f); // the crack spreads
        Loop.Run(7.5f);
        Assert.True(crack == null);
    }

    [Fact]
    public void IceCubeSpinsInPlaceThenSlidesTowardThePlayer()
    {
        Random.InitState(1);
        EnemyScene.Players(new Vector3(0, 0.5f, -4));
        var enemy = EnemyScene.Cube(typeof(IceCube), 4, Vector3.zero);
        enemy.SetActive(true);
        var pivot = enemy.transform.GetChild(0);

        Loop.Run(2.5f);
        Assert.NotEqual(0f, pivot.eulerAngles.y);
        Assert.Equal(Vector3.zero, pivot.position);
        Assert.True(Loop.RunUntil(() => pivot.position.z < -4.5f, 5f));
        Assert.Equal(0f, pivot.position.x, 3);
        Assert.True(Loop.RunUntil(() => Quaternion.Angle(pivot.rotation, Quaternion.identity) < 0.01f, 10f)); // it ends facing as it started
    }

    [Fact]
    public void LaserCubeBeamReachesTheWallAndKillsAPlayerWhoStepsIn()
    {
        var player = EnemyScene.Players(new Vector3(3, 0.5f, 3))[0];
        Host.Floor(new Vector3(6.5f, 0.5f, 0), new Vector3(1, 2, 4));
        var enemy = EnemyScene.Cube(typeof(LaserCube), 4, Vector3.zero);
        enemy.SetActive(true);
        Loop.Run(1.5f);
        player.GetComponent<Movimiento>().OnMove(Host.Press(new Vector2(0, -1)));
        Loop.Run(0.5f);
        player.GetComponent<Movimiento>().OnMove(Host.Press(Vector2.zero));
        Loop.Run(0.5f);

        var beams = Enumerable.Range(0, 4).Select(i => EnemyScene.Beam(enemy, i).GetComponent<CapsuleCollider>()).ToArray();
        Assert.All(beams, b => Assert.True(b.gameObject.activeInHierarchy && b.enabled));
        var toWall = beams.Single(b => b.bounds.center.x > 1f);
        Assert.Equal(6f, toWall.bounds.max.x, 2);
        Assert.Equal(EstadoJugador.Muerto, player.GetComponent<Info>().estado);
    }
}
