// A function shot (bullet or charged laser) at a numbered cube changes its number by the
// function's rule, through Shoot/LaserShoot → BulletCollider/BulletLaserCollider → HPManager.
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks how a function changes a numbered cube's number and what follows. Scene registers bullet
/// and effect templates under resource paths and lays a floor. EnemyCube adds the colour flash and
/// the death effect to the shared cube. Absorb loads a function into the player's Info. Shots then
/// go through Shoot or LaserShoot, or ApplyDamage is called directly, and the tests read faces,
/// scale, energy bars and the floating warning text. Scene must run before EnemyCube, because it
/// sets leafExplosion.
/// </summary>
public class ShootTests : GameTest
{
    /// <summary>
    /// Set by each Scene call and handed to every cube's LeafDead, so EnemyCube needs Scene first.
    /// </summary>
    static GameObject leafExplosion;

    static void Scene()
    {
        Host.Managers();
        // The trigger bullet template, registered at the path a shot loads it from.
        var bullet = Loop.MarkAsset(new GameObject("Bullet", typeof(BoxCollider), typeof(MeshRenderer), typeof(Rigidbody), typeof(BulletCollider)));
        bullet.GetComponent<BoxCollider>().isTrigger = true;
        Resources.Register("Bullets/Data/Bullet", bullet);
        EnemyScene.RegisterPrefabs();
        leafExplosion = Loop.MarkAsset(new GameObject("LeafExplosion", typeof(ParticleSystem), typeof(ParticleSystemRenderer)));
        Host.Floor(new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40));
    }

    /// <summary>The shared enemy cube, with GeneralColor at its root (the flash) and LeafDead on the cube (the death effect).</summary>
    static HPManager EnemyCube(float number, Vector3 position)
    {
        var root = EnemyScene.Cube(null, number, position);
        var colors = root.AddComponent<GeneralColor>();
        colors.materialToAssignFaces = new Material("Faces"); colors.materialToAssignCube = new Material("Cube");
        // Puts the death effect on the cube body, not on the root; the theory test finds its
        // ParticleSystem once a cube reaches 0.
        EnemyScene.Body(root).gameObject.AddComponent<LeafDead>().Set("deadEffectPrefab", leafExplosion);
        root.SetActive(true);
        return EnemyScene.Hp(root);
    }

    /// <summary>Gives the player a function the way PickableBullet.EatBullet does, through Info.</summary>
    static void Absorb(GameObject player, BulletData function, BulletEffect effect = BulletEffect.NORMAL)
    {
        // Sets effect, panel colour, domain and data on Info, in that order.
        var info = player.GetComponent<Info>();
        info.SetBulletEffect(effect);
        info.SetBulletPanelColor(BulletColor.ROJO);
        info.SetBulletDomain(function);
        info.SetBulletData(function);
    }

    /// <summary>
    /// Null when no FloatingText exists, so a case with no warning compares null against null.
    /// </summary>
    static string Floated() => Object.FindObjectOfType<FloatingText>()?.GetComponentInChildren<TMP_Text>().text;

    [Fact]
    public void ShotAdditionChangesTheCubesNumberAndSizeAndCostsOneBar()
    {
        Scene();
        var cube = EnemyCube(4, new Vector3(0, 0, 6));
        var player = Host.Join(Host.PlayerPrefab(), 1, new Vector3(0, 0.5f, 0));
        Loop.Run(0.2f);
        float size = cube.transform.localScale.x;
        Absorb(player, Host.Function("addition", "x+c1", "", 2));
        var energy = GameObject.Find("EnergyManager1").GetComponent<EnergyController>();
        // Counted after Absorb and before the shot; one shot must cost exactly one bar.
        int bars = energy.GetEnergyBars();

        player.GetComponent<Shoot>().ShootBullet(Host.Press());
        Assert.Equal(bars - 1, energy.GetEnergyBars());
        Loop.Run(1f);

        // 4 + 2 gives 6 on all six faces.
        for (int face = 0; face < 6; face++) Assert.Equal("6", Host.Face(cube, face));
        Assert.True(cube.transform.localScale.x > size);
        // The cube's y stays at half its scale, so its bottom stays on the floor's top at y 0.
        Assert.Equal(cube.transform.localScale.x / 2f, cube.transform.position.y, 3); // still resting on the ground
        Assert.Null(Object.FindObjectOfType<BulletCollider>());                        // the bullet is gone after its hit
    }

    /// <summary>
    /// Examples: 4 ÷ 3 is not exact, so 4 stays and a warning shows. A root of 8 is not whole, so 8
    /// stays with no warning. Domain "0,3" refuses 4, and "5," refuses 4, which is below 5. 2 − 2
    /// reaches 0, which kills the cube.
    /// </summary>
    [Theory]
    [InlineData("addition", 2, "", 4, 6, null)]
    [InlineData("subtraction", 1, "", 4, 3, null)]
    [InlineData("multiplication", 3, "", 4, 12, null)]
    [InlineData("division", 2, "", 8, 4, null)]
    [InlineData("division", 3, "", 4, 4, "¡No se puede dividir exacto!")]
    [InlineData("root", 0, "", 9, 3, null)]
    [InlineData("root", 0, "", 8, 8, null)]
    [InlineData("pow", 2, "", 3, 9, null)]
    [InlineData("addition", 2, "0,3", 4, 4, "¡Fuera de Dominio!")]
    [InlineData("addition", 2, "5,", 4, 4, "¡Fuera de Dominio!")]
    [InlineData("subtraction", 2, "0,", 2, 0, null)]
    public void HPManagerAppliesTheFunctionsRule(string type, int c1, string domain, float start, float expected, string warning)
    {
        Scene();
        var cube = EnemyCube(start, new Vector3(0, 0, 6));
        Loop.Run(0.1f);
        // The type name is passed as the formula text as well.
        cube.ApplyDamage(Host.Function(type, type, domain, c1));
        // GameTest sets the invariant culture, so ToString matches the face text.
        Assert.Equal(expected.ToString(), Host.Face(cube));
        Loop.Run(0.1f);
        Assert.Equal(warning, Floated());
        // Unity's == null is true for a destroyed object, so this checks that the cube was
        // destroyed.
        Assert.Equal(expected == 0, cube == null);                                 // at 0 the cube dies...
        Assert.Equal(expected == 0, Object.FindObjectOfType<ParticleSystem>() != null); // ...with its leaf explosion
    }

    [Fact]
    public void GraphicableCubeHitByAnXAxisFunctionMovesAlongXToItsNumber()
    {
        Scene();
        var prefab = Loop.MarkAsset(new GameObject("GraphicableCube"));
        var cube = Host.Make("Cube", Host.Make("Holder", prefab.transform).transform, typeof(BoxCollider), typeof(MeshRenderer), typeof(HPManager), typeof(Graphicable));
        var faces = Host.Make("Faces", cube.transform);
        for (int i = 0; i < 6; i++) Host.Make("Text", Host.Make("Centre", Host.Make("Face" + i, faces.transform).transform).transform, typeof(TextMeshProUGUI));
        // The figure type is set on the private field through reflection.
        cube.GetComponent<HPManager>().Set("figure", new FigureData { figureType = "GraphicableCube" });
        var manager = Host.Root("GraphicableManager", typeof(GraphicableManager)).GetComponent<GraphicableManager>();
        manager.transform.position = new Vector3(0, 0.5f, 6);
        manager.graphicableCube = prefab;
        // The manager builds its cube from this element. The cube starts at x 2, and after +2 its
        // face shows 4.
        manager.graphicableElements = new System.Collections.Generic.List<GraphicableElement> { new GraphicableElement { healthPosition = new Vector4(2, 0, 0, 2) } };
        manager.gameObject.SetActive(true);
        var player = Host.Join(Host.PlayerPrefab(), 1, new Vector3(2, 0.5f, 0));
        Loop.Run(0.2f);
        var hit = manager.GetComponentInChildren<HPManager>();
        // The instance is looked up under the manager, because it is built from the prefab and not
        // from cube.
        Assert.Equal(2f, hit.transform.position.x, 3);

        // XAXIS makes the hit move the cube along x, not resize it.
        Absorb(player, Host.Function("addition", "x+c1", "", 2), BulletEffect.XAXIS);
        player.GetComponent<Shoot>().ShootBullet(Host.Press());
        Loop.Run(1.5f);

        Assert.Equal("4", Host.Face(hit, 1));
        Assert.Equal("4", Host.Face(hit, 3));
        // The cube moves to x 4, its new number, while z stays 6.
        Assert.Equal(4f, hit.transform.position.x, 3);
        Assert.Equal(6f, hit.transform.position.z, 3);
    }

    [Fact]
    public void ChargedLaserChangesTheNumberOfACubeInItsPathOnce()
    {
        Scene();
        var laser = Loop.MarkAsset(new GameObject("LaserBullet", typeof(VolumetricLines.VolumetricLineBehavior), typeof(CapsuleCollider), typeof(BulletLaserCollider)));
        var beam = laser.GetComponent<CapsuleCollider>();
        // The beam starts with no length, so it reaches nothing until the charge grows it.
        beam.isTrigger = true; beam.height = 0f; beam.radius = 0.5f;
        Host.Make("Charge", laser.transform, typeof(ParticleSystem));
        Resources.Register("Bullets/Data/LaserBullet", laser);
        // near, at z 6, is within the half-charged beam; far, at z 15, is beyond it.
        var near = EnemyCube(4, new Vector3(0, 0, 6));
        var far = EnemyCube(4, new Vector3(0, 0, 15));
        var prefab = Host.PlayerPrefab();
        prefab.transform.GetChild(0).localRotation = Quaternion.Euler(0, 90, 0); // the aim: the beam (local up, turned 90° on Z) points ahead
        var player = Host.Join(prefab, 1, new Vector3(0, 0.5f, 0));
        Loop.Run(0.2f);
        Absorb(player, Host.Function("addition", "x+c1", "", 2));

        var shoot = player.GetComponent<LaserShoot>();
        shoot.OnShootCharge(Host.Press());
        Loop.Run(1.5f);                      // half the full charge: a beam about 10 units long
        // Charging alone changes nothing; the hit comes after release.
        Assert.Equal("4", Host.Face(near));
        shoot.OnShootCharge(Host.Release());
        Loop.Run(1f);

        Assert.Equal("6", Host.Face(near));  // once per shot, though the beam stays on it
        Assert.Equal("4", Host.Face(far));   // beyond the beam's reach
        // After the shot ends, the laser is no longer in process.
        Assert.False(shoot.getInLaserProcess());
    }
}
