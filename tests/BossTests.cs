/*
 * Runs boss fights in simulated time and checks what the scenes show afterwards: the leaf boss's
 * ground attack, its roll toward the player and its four minions, which are gone in the same frame
 * as the boss; a minion that explodes once after falling; the earth-wave boss walking up to a near
 * player whose state turns to Muerto; and a part-built boss whose zeroed parts hide their numbers
 * until a dodge scatters and rebuilds them. Scenes come from the EnemyScene and Host helpers, time
 * moves only through Loop, and Random.InitState fixes the seeded positions and timings the asserts
 * compare against.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{

    /// <summary>The leaf minion prefab LeafBoss spawns: an enemy cube with JumpsLeafCubitoNivel1.</summary>
    static GameObject Minion()
    {
        // The name "LeafCubito" is what the tests later pass to EnemyScene.Clones to count the
        // spawned minions.
        var minion = EnemyScene.Cube(typeof(JumpsLeafCubitoNivel1), 2, Vector3.zero, "LeafCubito");
        Loop.MarkAsset(minion).SetActive(true);
        return minion;
    }

    static BoxCollider Arena(Vector3 center)
    {
        var arena = Host.Make("Arena", null, typeof(BoxCollider));
        arena.transform.position = center;
        arena.GetComponent<BoxCollider>().isTrigger = true;
        // A 40 by 10 by 40 trigger box; centred at (130, 0, 126) it spans x 110 to 150 and z 106
        // to 146, so the boss at (125, 0, 120) and the player at (134, 0.5, 128) both start inside
        // it.
        arena.GetComponent<BoxCollider>().size = new Vector3(40, 10, 40);
        return arena.GetComponent<BoxCollider>();
    }

    [Fact]
    public void LeafBossAttacksSpawnsMinionsAndTheyDieWithIt()
    {
        // The expected landing point 130.64, 125.95 holds only for seed 7 and the present order of
        // Random calls.
        Random.InitState(7);
        EnemyScene.Players(new Vector3(134, 0.5f, 128));
        var boss = EnemyScene.Cube(typeof(LeafBoss), 20, new Vector3(125, 0, 120), "LeafBoss");
        // LeafDeadBoss goes on the body object that EnemyScene.Body returns, the object whose
        // death the end of the test expects the minions to share.
        EnemyScene.Body(boss).gameObject.AddComponent<LeafDeadBoss>();
        var leaf = boss.GetComponent<LeafBoss>();
        leaf.leafCubitosToSpawn = Minion();
        leaf.escenarioBounds = Arena(new Vector3(130, 0, 126));
        boss.SetActive(true);
        var body = EnemyScene.Body(boss);

        Assert.True(Loop.RunUntil(() => EnemyScene.Clones("Crack").Length == 1, 10f));        // the combined ground attack
        Assert.Equal(130.64f, body.position.x, 2);
        Assert.Equal(125.95f, body.position.z, 2);
        Assert.Single(EnemyScene.Clones("Explosion"));
        // Kept so the roll can be judged by flat distance to the player, which must shrink after
        // the landing.
        Vector3 landed = body.position;
        Assert.True(Loop.RunUntil(() => EnemyScene.Clones("LeafCubito").Length == 4, 30f));   // rolled toward the player, then the minions
        Assert.True(EnemyScene.Flat(body.position, new Vector3(134, 0, 128)) < EnemyScene.Flat(landed, new Vector3(134, 0, 128)));
        // Captured before the next run so the later null checks look at these same four objects.
        var minions = EnemyScene.Clones("LeafCubito");
        Loop.Run(2f);
        Assert.All(minions, m => Assert.True(m.transform.position.y < 1f));            // they jumped down from above the boss

        // The damage is built with 20, the number the boss was given in Cube, so one hit brings it
        // to zero; after one 0.02 s frame both boss and minions compare equal to null, Unity's
        // test for a destroyed object.
        EnemyScene.Hp(boss).ApplyDamage(Host.Function("subtraction", "x-c1", "", 20));
        Loop.Frame(0.02f);
        Assert.True(boss == null);
        Assert.All(minions, m => Assert.True(m == null));
    }

    [Fact]
    public void ALeafMinionJumpsOnlyOnce()
    {
        EnemyScene.Players(new Vector3(30, 0.5f, 30));
        var minion = Minion();
        // Dropped from height 10 above an arena centred on the origin; after 3 s the test expects
        // one explosion and the cube's first child within 0.01 of the ground.
        var spawned = Object.Instantiate(minion, new Vector3(0, 10, 0), Quaternion.identity);
        spawned.GetComponent<JumpsLeafCubitoNivel1>().setEscenarioBounds(Arena(Vector3.zero));
        Loop.Run(3f);
        Assert.Single(EnemyScene.Clones("Explosion"));
        Assert.True(spawned.transform.GetChild(0).position.y < 0.01f);
    }

    /// <summary>The earth-wave boss: root (Boss1Movimiento, BossEarthWaveAttack, Boss1Disassemble, Animator) → its parts,
    /// each part root (GeneralColor) → holder → cube (HPManager, Rigidbody, Disassemble) → faces → six faces → centre → text.</summary>
    static GameObject EarthBoss(Vector3 position, params (DisassembleType type, float number, Vector3 at)[] parts)
    {
        new GameObject("Camera", typeof(Camera)).tag = "MainCamera";
        // The wave prefab: a 2 by 1 by 1.5 trigger tagged "Damage", handed to BossEarthWaveAttack
        // as its attack hitbox.
        var wave = Loop.MarkAsset(new GameObject("Wave", typeof(BoxCollider)));
        wave.tag = "Damage";
        wave.GetComponent<BoxCollider>().isTrigger = true;
        wave.GetComponent<BoxCollider>().size = new Vector3(2, 1, 1.5f);
        var boss = Host.Root("Boss1", typeof(Animator), typeof(Boss1Movimiento), typeof(BossEarthWaveAttack), typeof(Boss1Disassemble));
        boss.transform.position = position;
        boss.GetComponent<BossEarthWaveAttack>().Set("attackHitbox", wave);
        // The part test checks reassembly about 1.8 s of simulated time after it sees the scatter,
        // and these timings are what that window is run with.
        boss.GetComponent<Boss1Disassemble>().Set("delay", 0.5f).Set("vibrationTime", 0.3f).Set("returnTime", 0.3f);
        foreach (var (type, number, at) in parts)
        {
            var part = Host.Make(type.ToString(), boss.transform, typeof(GeneralColor));
            part.transform.localPosition = at;
            // Each cube sits under a Holder under its part root, and its own first child is Faces,
            // which is why the tests read a part's shown number through GetChild(0) and the text
            // through Faces, Face0, Centre and Text.
            var cube = Host.Make("Cube", Host.Make("Holder", part.transform).transform, typeof(BoxCollider), typeof(MeshRenderer), typeof(Rigidbody), typeof(HPManager), typeof(Disassemble));
            cube.tag = "Enemy";
            var faces = Host.Make("Faces", cube.transform);
            for (int i = 0; i < 6; i++)
                Host.Make("Text", Host.Make("Centre", Host.Make("Face" + i, faces.transform, typeof(MeshRenderer)).transform).transform, typeof(TextMeshProUGUI));
            cube.GetComponent<Disassemble>().Set("type", type);
            var hp = cube.GetComponent<HPManager>();
            // The part's number comes from its tuple; Validate runs only after figure and health
            // are set.
            hp.Set("figure", new FigureData { figureType = "ConstructCube" }).Set("_health", number);
            Host.Validate(hp);
        }
        boss.SetActive(true);
        return boss;
    }

    /// <summary>
    /// Parts are matched by the Disassemble component's "type" field, and the HPManager on the same
    /// cube is returned.
    /// </summary>
    static HPManager[] Parts(GameObject boss, DisassembleType type) =>
        boss.GetComponentsInChildren<Disassemble>().Where(d => d.Get<DisassembleType>("type") == type).Select(d => d.GetComponent<HPManager>()).ToArray();

    [Fact]
    public void EarthWaveBossWalksToANearPlayerAndItsWaveKillsThem()
    {
        Random.InitState(2);
        var player = EnemyScene.Players(new Vector3(0, 0.5f, 8))[0];
        var boss = EarthBoss(Vector3.zero);
        // With both limits at 30 s no timed wave falls inside the test's roughly 9 s, so the only
        // wave is the one made on arrival.
        boss.GetComponent<Boss1Movimiento>().Set("minAttackInterval", 30f).Set("maxAttackInterval", 30f); // no random wave: the one it makes on arrival
        var animator = boss.GetComponent<Animator>();
        Loop.Run(3.9f);
        // Assert.Equal goes through Vector3.Equals, which has no tolerance, so the boss must not
        // have moved at all during the 3.9 s.
        Assert.Equal(Vector3.zero, boss.transform.position);                  // the intro holds it
        Assert.True(Loop.RunUntil(() => animator.GetBool("isWalking"), 1f));
        Assert.True(Loop.RunUntil(() => animator.GetBool("isAttacking"), 4f));
        // The boss stops about 3 units short of the player, who started 8 units away along z.
        Assert.InRange(EnemyScene.Flat(boss.transform.position, player.transform.position), 2.9f, 3.1f);
        Assert.True(Loop.RunUntil(() => player.GetComponent<Info>().estado == EstadoJugador.Muerto, 2f));
    }

    [Fact]
    public void BossPartsAtZeroHideTheirNumbersAndAfterNineADodgeScattersAndReassemblesThem()
    {
        // Seed 4; the two materials are registered by name so the test can read which one the
        // movable part shows.
        Random.InitState(4);
        Resources.Register("Colors/BossGreenBlink", new Material("Green"));
        Resources.Register("Colors/CuboBaseColor", new Material("Grey"));
        new GameObject("TimeManager", typeof(TimeManager));                    // the level's, which the dodge slows time with
        // The first player stands 2.5 units behind the movable part at z = -10; the second is far
        // off at (60, 0.5, 60).
        var player = EnemyScene.Players(new Vector3(0, 0.5f, -12.5f), new Vector3(60, 0.5f, 60))[0];
        // Nine NormalCubes with number 1 along x = i * 1.5 - 6, that is -6, -4.5 ... 6 at height
        // 2.5, then one MovableCube with 3 at (0, 0.5, -10) and one MainCube with 2 at (0, 4.5,
        // 0): eleven parts.
        var layout = Enumerable.Range(0, 9).Select(i => (DisassembleType.NormalCube, 1f, new Vector3(i * 1.5f - 6, 2.5f, 0)))
            .Append((DisassembleType.MovableCube, 3f, new Vector3(0, 0.5f, -10))).Append((DisassembleType.MainCube, 2f, new Vector3(0, 4.5f, 0))).ToArray();
        var boss = EarthBoss(Vector3.zero, layout);
        var normal = Parts(boss, DisassembleType.NormalCube);
        var movable = Parts(boss, DisassembleType.MovableCube).Single();
        var subtractOne = Host.Function("subtraction", "x-c1", "", 1);
        Loop.Run(0.1f);
        Assert.False(movable.transform.GetChild(0).gameObject.activeSelf);   // a movable part shows no number and takes none
        movable.ApplyDamage(subtractOne);
        Assert.Equal(3f, movable.Health);

        // Eight of the nine reach zero; the ninth stays at 1, so the shared effect has not started
        // yet.
        for (int i = 0; i < 8; i++) normal[i].ApplyDamage(subtractOne);
        Loop.Run(0.1f);
        Assert.All(normal.Take(8), p => Assert.False(p.transform.GetChild(0).gameObject.activeSelf));
        Assert.True(normal[8].transform.GetChild(0).gameObject.activeSelf);
        normal[0].ApplyDamage(Host.Function("addition", "x+c1", "", 5));
        Assert.Equal(0f, normal[0].Health);                                    // one at 0 takes nothing more
        // The ninth zero part is what turns the movable part green.
        normal[8].ApplyDamage(subtractOne);
        Loop.Run(0.1f);
        Assert.Equal("Green", movable.GetComponent<Renderer>().sharedMaterial.name);

        player.GetComponent<Dodge>().OnMoveNormalized(Host.Press(new Vector2(0, 1)));
        player.GetComponent<Dodge>().OnDodge(Host.Press());
        // The scatter shows as the movable Rigidbody leaving kinematic mode within 0.5 s of the
        // dodge.
        Assert.True(Loop.RunUntil(() => !movable.GetComponent<Rigidbody>().isKinematic, 0.5f));
        Loop.Run(0.3f);
        Assert.NotEqual(new Vector3(0, 0.5f, -10), movable.transform.position);
        Assert.All(normal, p => Assert.False(p.GetComponent<Rigidbody>().isKinematic));

        Loop.Run(1.5f);
        // Exact equality again, so the movable part must land back on its start point, with every
        // normal part's text reset from 0 to "1".
        Assert.Equal(new Vector3(0, 0.5f, -10), movable.transform.position);
        Assert.Equal("Grey", movable.GetComponent<Renderer>().sharedMaterial.name);
        Assert.All(normal, p => Assert.Equal("1", p.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<TMP_Text>().text));
        Assert.All(normal, p => Assert.True(p.transform.GetChild(0).gameObject.activeSelf && p.GetComponent<Collider>().isTrigger));

        // The main cube holds 2, so subtracting 2 brings it to zero and the whole boss is
        // destroyed within one frame.
        Parts(boss, DisassembleType.MainCube).Single().ApplyDamage(Host.Function("subtraction", "x-c1", "", 2));
        Loop.Frame(0.02f);
        Assert.True(boss == null);
    }
}
