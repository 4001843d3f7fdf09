/*
 * Checks how each enemy behaviour moves, jumps, fires and spawns objects by stepping the game loop
 * with Loop.Run and Loop.RunUntil. Most tests first build players, which also registers the enemy
 * prefabs, and then build an inactive cube with EnemyScene.Cube. Fields such as condition zones or
 * a parent container are set before SetActive(true), so the behaviour sees them from its first
 * frame. Random.InitState fixes the random draws, so positions asserted after a run come out the
 * same each time.
 */
using System;
using System.Linq;
using UnityEngine;
using VolumetricLines;
using Random = UnityEngine.Random;
using Xunit;
using static Steps;

public class EnemyTests : GameTest
{
    [Fact]
    public void RotateFrontRollsTheCubeOneEdgeForwardAndAWallBlocksIt()
    {
        // The only player stands far off at (20, 0.5, -20), away from the cube's path, and the
        // cube has no behaviour, so only the explicit RotateFront call moves it.
        EnemyScene.Players(new Vector3(20, 0.5f, -20));
        var enemy = EnemyScene.Cube(null, 4, Vector3.zero);
        enemy.SetActive(true);
        var body = EnemyScene.Body(enemy);
        // CubeRotation sits on the pivot, which is child 0 of the root.
        var rotation = enemy.transform.GetChild(0).GetComponent<CubeRotation>();
        Vector3 start = body.position;
        float side = body.localScale.x;

        rotation.RotateFront();
        Loop.Run(0.5f);
        // One roll moves the body forward by exactly one side along +z, and x and y end where they
        // started. The pivot's local angles return to zero after the roll.
        Assert.Equal(start.z + side, body.position.z, 3);
        Assert.Equal(start.y, body.position.y, 3);
        Assert.Equal(start.x, body.position.x, 3);
        Assert.Equal(Vector3.zero, body.parent.localEulerAngles);
        Assert.True(rotation.HipoteticalRotateFront(body.position));

        // This puts a 4×2×1 block 1.5 sides ahead of the body and half a unit higher. The forward
        // check must then fail while the backward check still passes.
        Host.Floor(body.position + new Vector3(0, 0.5f, side * 1.5f), new Vector3(4, 2, 1));
        Assert.False(rotation.HipoteticalRotateFront(body.position));
        Assert.True(rotation.HipoteticalRotateBack(body.position));
    }

    [Fact]
    public void ScaryCubeRollsAwayFromANearPlayer()
    {
        Random.InitState(3);
        // The player starts 3 units away along -z, and the cube must end at least 2 units farther
        // away after 2 s.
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
        // Attack starts with Laser as its only child, so a count of 2 means one object has been
        // added under it.
        Assert.True(Loop.RunUntil(() => enemy.transform.GetChild(1).childCount == 2, 3f)); // the exclamation shows it saw the player
        float before = EnemyScene.Flat(EnemyScene.Body(enemy).position, player.transform.position);
        Loop.Run(1f);
        float after = EnemyScene.Flat(EnemyScene.Body(enemy).position, player.transform.position);
        // The message prints both distances, so a failure shows how far the cube moved.
        Assert.True(chases ? after < before - 1.5f : after > before + 1.5f, $"{before} -> {after}");
    }

    [Fact]
    public void TreeCubeJumpsToItsSpotThenOntoThePlayerWithAnExplosion()
    {
        // Player 1 at (53, 0.5, 2) is the target. Player 2 only fills the second slot, far away.
        var player = EnemyScene.Players(new Vector3(53, 0.5f, 2), new Vector3(20, 0.5f, -20))[0];
        var enemy = EnemyScene.Cube(typeof(TreeCube), 4, new Vector3(44, 0, 0));
        // The zone is placed on player 1's spot, so its condition can be met from the start.
        enemy.GetComponent<TreeCube>().condition = Zone(player.transform.position, Vector3.one);
        enemy.SetActive(true);
        var body = EnemyScene.Body(enemy);

        // For the first 1.4 s the body stays at its start x of 44.
        Loop.Run(1.4f);
        Assert.Equal(44f, body.position.x, 3);
        Assert.True(Loop.RunUntil(() => EnemyScene.Clones("Explosion").Length == 1, 6f));
        // The first jump lands at x 50 and spawns the explosion there. The second lands on player
        // 1 at x 53, z 2, checked to one decimal place.
        Assert.Equal(new Vector3(50, 0, 0), EnemyScene.Clones("Explosion")[0].transform.position);
        Assert.Equal(50f, body.position.x, 3);
        Assert.True(Loop.RunUntil(() => EnemyScene.Clones("Explosion").Length == 2, 3f));
        Assert.Equal(53f, body.position.x, 1);
        Assert.Equal(2f, body.position.z, 1);
    }

    [Theory]
    [InlineData(typeof(Jumps), 3f, 2f)]                     // onto the player
    [InlineData(typeof(JumpTutorial), 5.480078f, 1.59099f)] // onto its fixed spot
    public void AGroundJumperLandsOnItsTargetAndLeavesCracksThatFade(Type behaviour, float x, float z)
    {
        EnemyScene.Players(new Vector3(3, 0.5f, 2), new Vector3(-20, 0.5f, -20));
        var enemy = EnemyScene.Cube(behaviour, 4, Vector3.zero);
        enemy.transform.SetParent(new GameObject("Enemies").transform);   // the jump keeps to its container's height
        enemy.SetActive(true);
        float side = EnemyScene.Body(enemy).localScale.x;

        Assert.True(Loop.RunUntil(() => EnemyScene.Clones("Crack").Length == 1, 3f));
        var crack = EnemyScene.Clones("Crack")[0];
        // The crack lands 0.085 short of the target on x. For example, Jumps aims at x 3, so the
        // crack is expected at 2.915.
        Assert.Equal(x - 0.085f, crack.transform.position.x, 2);
        Assert.Equal(z, crack.transform.position.z, 2);
        // The crack's scale is three times the cube's side.
        Assert.Equal(3 * side, crack.transform.localScale.x, 3);
        Assert.Single(EnemyScene.Clones("CrackBlack"));
        Loop.Run(0.5f);
        Assert.True(crack.GetComponent<Renderer>().material.GetFloat("Size") > 0.4f); // the crack spreads
        // By 8 s after the crack appeared, it is destroyed. Unity's overloaded == makes a
        // destroyed object compare equal to null.
        Loop.Run(7.5f);
        Assert.True(crack == null);
    }

    [Theory]
    [InlineData(typeof(IceCube))]
    [InlineData(typeof(Test1))]
    public void AnIceCubeSpinsInPlaceThenSlidesTowardThePlayer(Type behaviour)
    {
        Random.InitState(1);
        EnemyScene.Players(new Vector3(0, 0.5f, -4), new Vector3(20, 0.5f, 20));
        var enemy = EnemyScene.Cube(behaviour, 4, Vector3.zero);
        enemy.SetActive(true);
        var pivot = enemy.transform.GetChild(0);

        // After 2.5 s the pivot has turned about y but has not left the origin.
        Loop.Run(2.5f);
        Assert.NotEqual(0f, pivot.eulerAngles.y);
        Assert.Equal(Vector3.zero, pivot.position);
        // The cube must slide along -z past the player's z of -4 without drifting on x. It must
        // then turn back to face the way it started.
        Assert.True(Loop.RunUntil(() => pivot.position.z < -4.5f, 5f));
        Assert.Equal(0f, pivot.position.x, 3);
        Assert.True(Loop.RunUntil(() => Quaternion.Angle(pivot.rotation, Quaternion.identity) < 0.01f, 10f)); // it ends facing as it started
    }

    [Fact]
    public void LaserCubeBeamReachesTheWallAndKillsAPlayerStandingInItsLine()
    {
        var player = EnemyScene.Players(new Vector3(-3, 0.5f, 0), new Vector3(-20, 0.5f, -20))[0];
        // The wall is 1 wide and centred at x 6.5, so its near face is at x 6. That is where the
        // +x beam must end.
        Host.Floor(new Vector3(6.5f, 0.5f, 0), new Vector3(1, 2, 4));
        var enemy = EnemyScene.Cube(typeof(LaserCube), 4, Vector3.zero);
        enemy.SetActive(true);
        Loop.Run(2.5f);

        // This gathers the capsule of each arm's Beam part, one per arm, in arm order 0 to 3.
        var beams = Enumerable.Range(0, 4).Select(i => EnemyScene.Beam(enemy, i).GetComponent<CapsuleCollider>()).ToArray();
        Assert.All(beams, b => Assert.True(b.gameObject.activeInHierarchy && b.enabled));
        Assert.Equal(6f, beams.Single(b => b.bounds.center.x > 1f).bounds.max.x, 2);          // the wall stops it
        // The player's centre is at x -3, and the -x beam is expected to stop 0.5 short of it, at
        // -2.5.
        Assert.Equal(-2.5f, beams.Single(b => b.bounds.center.x < -1f).bounds.min.x, 2);      // the player's body, past its zones
        Assert.Equal(EstadoJugador.Muerto, player.GetComponent<Info>().estado);
    }

    [Fact]
    public void ChaseCubeJumpsToItsRouteOnceItsZoneIsReachedRollsOnAndWaitsForTheNext()
    {
        var player = EnemyScene.Players(new Vector3(0, 0.5f, -20), new Vector3(3, 0.5f, -20))[0];
        var enemy = EnemyScene.Cube(typeof(ChaseCube), 4, Vector3.zero);
        // The first zone sits on player 1's spot. The second, at (-40, 0, -40), has no player near
        // it, so only the first can be met.
        enemy.GetComponent<ChaseCube>().condition = new BaseConditions[] { Zone(player.transform.position, Vector3.one), Zone(new Vector3(-40, 0, -40), Vector3.one) };
        enemy.SetActive(true);
        var body = EnemyScene.Body(enemy);
        float side = body.localScale.x;

        Assert.True(Loop.RunUntil(() => EnemyScene.Clones("Explosion").Length == 1, 5f));
        // The route's jump lands at (50, 0, 32), where the only explosion appears.
        Assert.Equal(new Vector3(50, 0, 32), EnemyScene.Clones("Explosion")[0].transform.position);
        Assert.True(body.GetComponent<BoxCollider>().enabled);
        Loop.Run(9f);
        Assert.Equal(50f, body.position.x, 2);
        // Nine seconds later the body has rolled eight sides along +z from z 32 without moving on
        // x. Three more seconds leave it there, since the second zone is never reached.
        Assert.Equal(32f + 8 * side, body.position.z, 2);
        Loop.Run(3f);
        Assert.Equal(32f + 8 * side, body.position.z, 2);   // the second zone is not reached
        Assert.Single(EnemyScene.Clones("Explosion"));
    }

    [Fact]
    public void ChaseAndAttackRollsUpToANearPlayerThenFiresItsLaser()
    {
        // The player starts 4.5 units away, and the cube must close to within 1.4 units within 2
        // s.
        var player = EnemyScene.Players(new Vector3(0, 0.5f, -4.5f), new Vector3(30, 0.5f, 30))[0];
        var enemy = EnemyScene.Cube(typeof(ChaseAndAttack), 4, Vector3.zero);
        enemy.SetActive(true);
        var body = EnemyScene.Body(enemy);
        var beam = EnemyScene.Beam(enemy, 0).GetComponent<CapsuleCollider>();
        Assert.True(Loop.RunUntil(() => EnemyScene.Flat(body.position, player.transform.position) < 1.4f, 2f)); // up to the player, past its zones
        // The beam's height starts at 0 from EnemyScene.Cube, so any positive height means the
        // laser has fired.
        Assert.True(Loop.RunUntil(() => beam.height > 0, 5f));
    }

    [Theory]
    [InlineData(typeof(LeafRandomJumpCubes), 3f)]
    [InlineData(typeof(LeafCubesNivel1), 3f)]
    [InlineData(typeof(LeafCube), 0f)]
    public void ALeafCubeJumpsAtANearPlayer(Type behaviour, float spread)
    {
        Random.InitState(2);
        EnemyScene.Players(new Vector3(0, 0.5f, -4), new Vector3(30, 0.5f, 30));
        var enemy = EnemyScene.Cube(behaviour, 4, Vector3.zero);
        enemy.SetActive(true);
        Assert.True(Loop.RunUntil(() => EnemyScene.Clones("Explosion").Length == 1, 4f));
        var at = EnemyScene.Clones("Explosion")[0].transform.position;
        // The 0.01 margin on each side lets LeafCube's zero spread pass despite float error.
        Assert.InRange(at.x, -spread - 0.01f, spread + 0.01f);
        Assert.InRange(at.z, -4 - spread - 0.01f, -4 + spread + 0.01f);
    }

    [Fact]
    public void AloneLeafCubesNivel1RollsTheSideItsNameGivesAndLeafRandomJumpCubesHopsAroundItself()
    {
        Random.InitState(2);
        // Both players stand at z -40, far from both cubes, so the test only sees what the cubes
        // do on their own.
        EnemyScene.Players(new Vector3(0, 0.5f, -40), new Vector3(3, 0.5f, -40));
        // The name "LeafCube2" is passed on purpose, because the test relies on the name choosing
        // the side this cube rolls.
        var rolling = EnemyScene.Cube(typeof(LeafCubesNivel1), 4, new Vector3(20, 0, 0), "LeafCube2");   // the second starts Front
        var hopping = EnemyScene.Cube(typeof(LeafRandomJumpCubes), 4, new Vector3(-20, 0, 0));
        rolling.SetActive(true);
        hopping.SetActive(true);
        var body = EnemyScene.Body(rolling);
        float side = body.localScale.x;

        Loop.Run(6.5f);
        Assert.Equal(20f, body.position.x, 2);
        // After 6.5 s the rolling cube has moved four sides along +z and kept x at 20.
        Assert.Equal(4 * side, body.position.z, 2);
        Assert.True(Loop.RunUntil(() => EnemyScene.Clones("Explosion").Length == 1, 10f));
        var at = EnemyScene.Clones("Explosion")[0].transform.position;
        // The hopping cube's first landing stays within 5 of its start at (-20, 0), but not on the
        // start x.
        Assert.InRange(at.x, -25f, -15f);
        Assert.InRange(at.z, -5f, 5f);
        Assert.NotEqual(-20f, at.x);
    }

    [Theory]
    [InlineData(typeof(LaserCubeY), 0f, 1f, 0f)]
    [InlineData(typeof(LaserCubeZ), 0f, 0f, 1f)]   // it turns its container
    public void LaserCubeYAndZFireLongBeamsWhileTurningAboutTheirAxis(Type behaviour, float ax, float ay, float az)
    {
        EnemyScene.Players(new Vector3(30, 0.5f, 30), new Vector3(33, 0.5f, 30));
        var enemy = EnemyScene.Cube(behaviour, 4, new Vector3(0, 20, 0));
        enemy.transform.SetParent(new GameObject("Enemies").transform);
        enemy.SetActive(true);
        Loop.Run(2f);
        // The expected rotation grows by 50 degrees for every second of Time.time, about the axis
        // the data row gives.
        var turned = Quaternion.AngleAxis(50f * Time.time, new Vector3(ax, ay, az));
        Assert.True(Quaternion.Angle(turned, enemy.transform.rotation) < 1.5f);
        var beam = EnemyScene.Beam(enemy, 1);
        Assert.True(beam.activeInHierarchy);
        // StartPos.y starts at 0.7001 in EnemyScene.Cube, so a value of 10 shows these variants
        // lengthened the beam.
        Assert.Equal(10f, beam.GetComponent<VolumetricLineBehavior>().StartPos.y, 3);
        Assert.True(Vector3.Dot(turned * -Vector3.right, beam.transform.up) > 0.999f);
    }

    [Fact]
    public void AutoDestoyRemovesItsObjectAfterItsTime()
    {
        var shot = Host.Root("Shot", typeof(AutoDestoy));
        shot.GetComponent<AutoDestoy>().Set("time", 0.5f);
        shot.SetActive(true);
        // With a time of 0.5, the object is still there at 0.4 s and destroyed by 0.6 s.
        Loop.Run(0.4f);
        Assert.False(shot == null);
        Loop.Run(0.2f);
        Assert.True(shot == null);
    }
}
