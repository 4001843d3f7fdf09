// The host's part for enemies (what an enemy cube prefab holds in Unity): the shared enemy cube builder.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using VolumetricLines;
using Object = UnityEngine.Object;

public static class EnemyScene
{
    /// <summary>Prefabs enemies spawn: cracks, explosion, "Cube/exclamationPrefab", the floating text.</summary>
    public static GameObject Crack, CrackBlack, Explosion, Text;

    public static void RegisterPrefabs()
    {
        Crack = Prefab("Crack", typeof(MeshRenderer), typeof(SizeGround), typeof(DissapearCrack));
        Crack.GetComponent<MeshRenderer>().sharedMaterial = new Material("Crack");
        Crack.GetComponent<SizeGround>().Set("vel", 1f);
        CrackBlack = Prefab("CrackBlack", typeof(MeshRenderer), typeof(DissapearCrack));
        CrackBlack.GetComponent<MeshRenderer>().sharedMaterial = new Material("CrackBlack");
        Explosion = Prefab("Explosion", typeof(ParticleSystem), typeof(ParticleSystemRenderer));
        Text = Prefab("FloatingText", typeof(FloatingText));
        Host.Make("Text", Text.transform, typeof(TextMeshProUGUI));
        Resources.Register("Cube/exclamationPrefab", Prefab("Exclamation"));
    }

    static GameObject Prefab(string name, params Type[] components)
    {
        var go = Loop.MarkAsset(new GameObject(name));
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// root (behaviour) → 0 pivot (CubeRotation, MantainPosition/Rotation, attacks) → 0/0 cube (HPManager "Cube") → faces → 6 faces → centre → text;
    /// 1 CopyCubeFromAttack → 1/0 CubeLaserAttack (4 arms: beam, dodgeable); 2 DetectionRadius. Returns the root, still inactive.
    /// </summary>
    public static GameObject Cube(Type behaviour, float number, Vector3 position, string name = "Enemy")
    {
        var root = Host.Root(name);
        root.transform.position = position;
        // The pivot is made first, so it is child 0 of the root. Body, Hp and the tests that call
        // GetChild(0) all rely on that order.
        var pivot = Host.Make("Pivot", root.transform, typeof(CubeRotation), typeof(MantainPosition), typeof(MantainRotation),
            typeof(ContractCube), typeof(StretchCube), typeof(JumpAttackExplosion), typeof(CubeJumpExplosion), typeof(JumpAttack), typeof(CubeGroundAttack),
            typeof(JumpAttackCombined), typeof(CubeGroundAttackCombined), typeof(CubeIceMovement));
        // With a quarter second per roll, the RotateFront test's 0.5 s run covers one full roll.
        pivot.GetComponent<CubeRotation>().Set("timeRotation", 0.25f);
        pivot.GetComponent<JumpAttackExplosion>().ExplosionEffect = Explosion;
        // JumpAttack and JumpAttackCombined get the prefabs that RegisterPrefabs built. If
        // RegisterPrefabs has not run, they get null instead.
        var ground = pivot.GetComponent<JumpAttack>(); ground.crack = Crack; ground.crackBlack = CrackBlack;
        var combined = pivot.GetComponent<JumpAttackCombined>(); combined.crack = Crack; combined.crackBlack = CrackBlack; combined.explosionEffect = Explosion;
        // Each of the three charge components gets the same five settings twice, once with the
        // suffix "1" and once with "2". That is ten chained Set calls per component, for example
        // speedContraction1 and speedContraction2, both 10.
        foreach (var charge in new MonoBehaviour[] { pivot.GetComponent<CubeJumpExplosion>(), pivot.GetComponent<CubeGroundAttack>(), pivot.GetComponent<CubeGroundAttackCombined>() })
            foreach (var n in new[] { "1", "2" })
                charge.Set("speedContraction" + n, 10f).Set("minContraction" + n, 0.8f).Set("waitDuration" + n, 0.1f).Set("speedStretch" + n, 10f).Set("maxStretch" + n, 1f);

        // The cube is child 0 of the pivot and carries the HPManager that Hp returns. Its "Enemy"
        // tag is set on this object, not on the root.
        var cube = Host.Make("Cube", pivot.transform, typeof(BoxCollider), typeof(MeshRenderer), typeof(HPManager), typeof(SizeNumberXYZ), typeof(FloatingTextManager), typeof(MantainRotation));
        cube.tag = "Enemy";
        cube.GetComponent<FloatingTextManager>().Set("text", Text);
        // There are six faces, each holding Centre and then a TextMeshProUGUI child named Text.
        // This is the same face layout the graphicable cubes use.
        var faces = Host.Make("Faces", cube.transform);
        for (int i = 0; i < 6; i++)
            Host.Make("Text", Host.Make("Centre", Host.Make("Face" + i, faces.transform, typeof(MeshRenderer)).transform).transform, typeof(TextMeshProUGUI));

        // Attack is made after the pivot, so it is child 1 of the root. It starts with Laser as
        // its only child, and the ScaryCubeNivel1 test counts on that.
        var attack = Host.Make("Attack", root.transform, typeof(CopyCubeFromAttack));
        var laser = Host.Make("Laser", attack.transform, typeof(CubeLaserAttack));
        for (int i = 0; i < 4; i++)
        {
            var arm = Host.Make("Arm" + i, laser.transform, typeof(DetectDistanceWall));
            // The four arms turn 0, 90, 180 and 270 degrees about y. For example, arm 1's -forward
            // is world -x before the root turns.
            arm.transform.localRotation = Quaternion.Euler(0, i * 90f, 0);   // casts along -forward
            // Beam is made first, so it is child 0 of each arm, which is the object Beam()
            // returns. Dodgeable is child 1.
            foreach (var part in new[] { "Beam", "Dodgeable" })
            {
                var beam = Host.Make(part, arm.transform, typeof(CapsuleCollider));
                beam.transform.localRotation = Quaternion.Euler(-90f, 0, 0); // the beam grows along its up, which is the arm's -forward
                var capsule = beam.GetComponent<CapsuleCollider>();
                // A zero height means the beam starts with no length. The ChaseAndAttack test
                // waits for this height to become positive. The centre is 0.7001 up the beam's
                // local y, the same offset given to StartPos below.
                capsule.isTrigger = true; capsule.height = 0; capsule.center = new Vector3(0, 0.7001f, 0);
                // Only the Beam part is tagged "Damage" and gets a volumetric line. Dodgeable
                // keeps just its trigger capsule.
                if (part == "Beam") { beam.tag = "Damage"; beam.AddComponent<VolumetricLineBehavior>().StartPos = new Vector3(0, 0.7001f, 0); }
                // Both parts start inactive. The LaserCube test expects them to be active after
                // 2.5 s of running.
                beam.SetActive(false);
            }
        }
        // Detection is made last among the children, so it is child 2 of the root.
        Host.Make("Detection", root.transform, typeof(DetectionRadius), typeof(CopyCubeFromRadius));
        // The behaviour is added only after the whole hierarchy exists. Passing null gives a cube
        // with no behaviour, as the RotateFront test uses.
        if (behaviour != null) root.AddComponent(behaviour);

        var hp = cube.GetComponent<HPManager>();
        // The health is set to the number the caller passes. For example, Cube(null, 4, …) gives
        // an enemy whose health is 4.
        hp.Set("figure", new FigureData { figureType = "Cube" }).Set("_health", number);
        Host.Validate(hp);
        // Makes the enemy's root object and places it at the given spot before any children are
        // added. The summary above says the root comes back inactive, so every component added
        // below exists before any of them can start.
        return root;
    }

    /// <summary>
    /// Body, Hp and Beam only walk child indices, so they work only on hierarchies built by Cube.
    /// Body goes root → 0 pivot → 0 cube. Beam goes root → 1 Attack → 0 Laser → arm → 0 Beam.
    /// </summary>
    public static Transform Body(GameObject enemy) => enemy.transform.GetChild(0).GetChild(0);
    public static HPManager Hp(GameObject enemy) => Body(enemy).GetComponent<HPManager>();
    public static GameObject Beam(GameObject enemy, int arm) => enemy.transform.GetChild(1).GetChild(0).GetChild(arm).GetChild(0).gameObject;

    /// <summary>Managers, a floor, and players joined from the player prefab at the given spots.</summary>
    public static GameObject[] Players(params Vector3[] at)
    {
        // The floor is 400 by 400, centred at y -0.5 with a height of 1, so its top lies at y 0.
        // Cube is then placed at y 0, on the floor.
        Host.Managers();
        RegisterPrefabs();
        Host.Floor(new Vector3(0, -0.5f, 0), new Vector3(400, 1, 400));
        var prefab = Host.PlayerPrefab();
        var players = new GameObject[at.Length];
        // Player numbers start at 1, so the first spot in the list gets player 1.
        for (int i = 0; i < at.Length; i++) players[i] = Host.Join(prefab, i + 1, at[i]);
        return players;
    }

    /// <summary>
    /// Unity's Instantiate appends "(Clone)" to the name, so only spawned copies match, never the
    /// prefab itself. FindObjectsOfType skips inactive objects.
    /// </summary>
    public static GameObject[] Clones(string name) =>
        Object.FindObjectsOfType<Transform>().Where(t => t.name == name + "(Clone)").Select(t => t.gameObject).ToArray();

    /// <summary>
    /// Flat measures distance with the height dropped. For example, (3, 5, 4) and (0, 0, 0) give 5.
    /// </summary>
    public static float Flat(Vector3 a, Vector3 b) => Vector3.Distance(new Vector3(a.x, 0, a.z), new Vector3(b.x, 0, b.z));
}
