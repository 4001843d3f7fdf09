// Floor buttons, number-driven shapes, doors and fusion barriers, and the
// "Cube"/"Door" faces and the resizing through TransformExtensions.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static Steps;

/// <summary>
/// Checks floor buttons, number-driven shapes, doors and fusion. PlayerAt lays out the managers and
/// a floor once, then joins a player. FloorButton builds an inactive button whose PressButton
/// trigger sits under a scaled cap. Each test changes a number with ApplyDamage or by standing on a
/// button, then steps the loop and reads faces, scales, collider sizes and positions. Private
/// fields are set with Set before SetActive or Validate, so the components' startup code sees them.
/// </summary>
public class WorldTests : GameTest
{
    /// <summary>Managers, a floor and player 1 joined at the given point.</summary>
    internal static GameObject PlayerAt(Vector3 position, int number = 1)
    {
        // The managers and floor are made only while no "Managers" object exists, so a second
        // player reuses the first one's world.
        if (GameObject.Find("Managers") == null)
        {
            Host.Managers();
            Host.Floor(new Vector3(0, -0.5f, 0), new Vector3(80, 1, 80));
        }
        // Raised by 0.5 so the player is placed above the floor's top at y 0.
        return Host.Join(Host.PlayerPrefab(), number, position + Vector3.up * 0.5f);
    }

    /// <summary>A floor button (inactive): root with its IButton → cap → trigger with PressButton; children 1/2 the players' signs.</summary>
    internal static GameObject FloorButton(Type button, Vector3 position)
    {
        var root = Host.Root("Button", button, typeof(MeshRenderer));
        root.transform.position = position;
        var cap = Host.Make("Cap", root.transform, typeof(MeshRenderer));
        cap.transform.localScale = new Vector3(2, 1, 2);
        // Under the cap, which is scaled 2 on x and z, the unit trigger covers 2 by 2.
        var trigger = Host.Make("Trigger", cap.transform, typeof(BoxCollider), typeof(PressButton)).GetComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.center = new Vector3(0, 0.5f, 0);
        // Child 0 is the cap, so these signs are children 1 and 2.
        Host.Make("SignPlayer1", root.transform); Host.Make("SignPlayer2", root.transform);
        return root;
    }

    static BulletData Add(int c) => Host.Function("addition", "x+c1", "", c);

    internal static void Near(Vector3 expected, Vector3 actual)
    {
        // Compares each axis to three decimals.
        for (int i = 0; i < 3; i++) Assert.Equal(expected[i], actual[i], 3);
    }

    /// <summary>
    /// A face's Centre, then its Text.
    /// </summary>
    static TMP_Text Text(Transform face) => face.GetChild(0).GetChild(0).GetComponent<TMP_Text>();

    [Fact]
    public void CallFuFuButtonBringsTheFarFufuNextToTheNearOne()
    {
        FloorButton(typeof(CallFuFuButton), Vector3.zero).SetActive(true);
        var near = PlayerAt(Vector3.zero);
        var far = PlayerAt(new Vector3(25, 0, 20), 2);
        Assert.True(Loop.RunUntil(() => far.transform.position.x < 10f, 2f));
        // The far player ends 2 units from the near one on both x and z.
        Assert.Equal(near.transform.position.x + 2f, far.transform.position.x, 2);
        Assert.Equal(near.transform.position.z + 2f, far.transform.position.z, 2);
    }

    [Fact]
    public void SaludoSetsItsCubeToFiveWhilePressedAndBackToZero()
    {
        var cube = Host.NumberedCube("StaticCube", 1, new Vector3(6, 0.5f, 6));
        var button = FloorButton(typeof(Saludo), Vector3.zero);
        button.GetComponent<Saludo>().hpManager = cube;
        button.SetActive(true);
        var player = PlayerAt(Vector3.zero);
        Loop.Run(1f);
        Assert.Equal("5", Host.Face(cube, 3));
        // Walking −z for 0.6 s takes the player off the button, which sets the cube back to 0.
        Walk(player, new Vector2(0, -1), 0.6f);
        Loop.Run(1f);
        Assert.Equal("0", Host.Face(cube, 3));
        Walk(player, new Vector2(0, 1), 0.6f);
        Loop.Run(1f);
        Assert.Equal("5", Host.Face(cube, 3));
        player.SetActive(false); // despawned on the button: no trigger exit comes
        Loop.Run(1f);
        Assert.Equal("0", Host.Face(cube, 3));
    }

    [Fact]
    public void TutorialButtonOpensTheArcherDoorWhilePressed()
    {
        var level = Host.Root("Level", typeof(PlayerAudioManager));
        var sound = Host.Make("LaserSoundDoor", level.transform, typeof(DefaultAudioChild));
        sound.GetComponent<DefaultAudioChild>().defaultClip = new AudioClip("LaserSoundDoor", 1f);
        var door = Host.Make("ArcherDoor", level.transform, typeof(ArcherDoorSound));
        Host.Make("Frame", door.transform);
        var laser = Host.Make("Laser", door.transform);
        level.SetActive(true);
        var button = FloorButton(typeof(ButtonTutorial), new Vector3(0, 0, 0));
        button.GetComponent<ButtonTutorial>().Set("ArcherDoorToOpen", door);
        button.SetActive(true);
        var player = PlayerAt(new Vector3(-3, 0, 0));
        Loop.Run(0.5f);
        Assert.True(laser.activeSelf);

        Walk(player, new Vector2(1, 0), 0.5f);
        Loop.Run(1f);
        Assert.False(laser.activeSelf);
        // Opening the door plays its sound once on the AudioSource that DefaultAudioChild adds.
        Assert.Equal("LaserSoundDoor", sound.GetComponent<AudioSource>().lastOneShot?.name);
        // Another 0.6 s toward +x carries the player past the button, so the laser comes back.
        Walk(player, new Vector2(1, 0), 0.6f);
        Loop.Run(1f);
        Assert.True(laser.activeSelf);
    }

    [Fact]
    public void TrampolineNumberSetsTheForceThatThrowsThePlayerUp()
    {
        var trampoline = Host.Root("Trampoline", typeof(BoxCollider), typeof(AddUpForce));
        trampoline.GetComponent<BoxCollider>().isTrigger = true;
        trampoline.GetComponent<BoxCollider>().size = new Vector3(2, 0.2f, 2);
        var number = Host.Make("Number", trampoline.transform, typeof(HPManager), typeof(SizeUpper));
        Host.Make("Text", Host.Make("Canvas", number.transform).transform, typeof(TextMeshProUGUI));
        var hp = number.GetComponent<HPManager>();
        // The Upper figure starts at 4; adding 16 gives 20, which becomes both the text and the
        // force.
        hp.Set("figure", new FigureData { figureType = "Upper" }).Set("_health", 4f);
        trampoline.transform.position = new Vector3(10, 0, 0);
        trampoline.SetActive(true);
        var player = PlayerAt(new Vector3(10, 3, 0));
        Loop.Frame(0.02f);
        hp.ApplyDamage(Add(16));
        Assert.Equal("20", number.transform.GetChild(0).GetChild(0).GetComponent<TMP_Text>().text);
        Assert.Equal(20f, trampoline.GetComponent<AddUpForce>().force);
        // A force of 20 throws the player up to more than 15 in both speed and height within two
        // seconds.
        Assert.True(Loop.RunUntil(() => player.GetComponent<Rigidbody>().velocity.y > 15f, 2f));
        Assert.True(Loop.RunUntil(() => player.transform.position.y > 15f, 2f));
    }

    [Fact]
    public void ExpandingCubeColliderGrowsTowardItsNumber()
    {
        var hp = Host.NumberedCube("ExpandCube", 1, new Vector3(0, 1, 0));
        for (int i = 0; i < 6; i++) hp.transform.GetChild(0).GetChild(i).name = "Cara" + (i + 1);
        var walkable = Host.Make("Walkable", hp.transform.parent, typeof(BoxCollider), typeof(WalkableExpandCube));
        // The root is switched off so that the component below can be added and given its fields
        // before its Awake runs.
        hp.transform.root.gameObject.SetActive(false);
        var expand = hp.gameObject.AddComponent<SizeNumberExpandCube>();
        expand.Set("expandVector", new Vector3(4, 0, 0)).Set("initialX", 2f).Set("initialY", 2f).Set("initialZ", 2f)
              .Set("targetBoxCollider", walkable.GetComponent<BoxCollider>());
        hp.transform.root.gameObject.SetActive(true);   // a built player: Awake, no editor OnValidate
        // 1 × 1000 gives 1000, which has four digits.
        hp.ApplyDamage(Host.Function("multiplication", "c1x", "", 1000));
        Loop.Run(0.1f);
        // After 0.1 s the collider is between its start and its end, so it grows over time rather
        // than at once.
        Assert.InRange(walkable.GetComponent<BoxCollider>().size.x, 1.5f, 7f);
        Loop.Run(3f);
        // The width ends at 8 while the height stays at 2.
        Assert.Equal(8f, walkable.GetComponent<BoxCollider>().size.x, 2);
        Assert.Equal(2f, walkable.GetComponent<BoxCollider>().size.y, 2);
        // Cara1 (X/Y face): 0.2·initialY over the target size, halved for four digits.
        Near(new Vector3(0.025f, 0.1f, 0.2f), Text(hp.transform.GetChild(0).GetChild(0)).transform.localScale);
    }

    [Fact]
    public void PlatformSlidesByItsNumberAndCarriesThePlayerOnIt()
    {
        var hp = Host.NumberedCube("PlataformCube", 0, new Vector3(0, 0.5f, 0));
        hp.transform.localScale = new Vector3(4, 1, 4);
        hp.gameObject.AddComponent<SizeNumberPlataformCube>();
        hp.gameObject.AddComponent<PlataformParenting>();
        hp.gameObject.AddComponent<WalkableGraphicCube>();
        var player = PlayerAt(new Vector3(0, 1.1f, 0));
        Loop.Run(0.5f);
        float x0 = player.transform.position.x;
        // 0 + 4 gives 4; the platform slides to x 2 and the player on it moves with it.
        hp.ApplyDamage(Add(4));
        Loop.Run(1f);
        Assert.Equal(2f, hp.transform.position.x, 3);
        Assert.Equal(x0 + 2f, player.transform.position.x, 2);
        // The player stays on top of the platform and does not fall through.
        Assert.True(player.transform.position.y > 1.4f);
    }

    [Fact]
    public void ConstructCubeGrowsWithItsNumberAndFitsItsNumberText()
    {
        var hp = Host.NumberedCube("ConstructCube", 5, new Vector3(0, 1.5f, 0));
        for (int i = 0; i < 6; i++) hp.transform.GetChild(0).GetChild(i).name = "Cara" + (i + 1);
        Host.Validate(hp.gameObject.AddComponent<SizeNumberConstructCube>());
        hp.ApplyDamage(Host.Function("multiplication", "c1x", "", 100));
        Assert.Equal("500", Host.Face(hp));
        Near(new Vector3(1.5f, 3f, 1.5f) * 1.74f, hp.transform.localScale);   // 500: 1 + log10(1 + 9·499/999)
        Assert.Equal(0.15f / 1.4f, Text(hp.transform.GetChild(0).GetChild(0)).transform.localScale.x, 4);
        hp.ApplyDamage(Host.Function("subtraction", "x-c1", "", 500));
        Loop.Run(0.1f);
        // 500 − 500 reaches 0, yet this cube is not destroyed.
        Assert.True(hp != null);
    }

    [Fact]
    public void ChangeScaleSizesTheBlockAndItsPowerCanvas()
    {
        var parent = Host.Root("Block");
        var block = Host.Make("Body", parent.transform, typeof(ChangeScale));
        var canvas = Host.Make("CanvasPower", parent.transform, typeof(RectTransform));
        block.transform.position = new Vector3(1, 2, 3);
        var scale = block.GetComponent<ChangeScale>().Set("scalex", 2f).Set("scaley", 3f).Set("scalez", 4f);
        Host.Validate(scale);
        Near(new Vector3(2, 3, 4), block.transform.localScale);
        // The CanvasPower sibling is scaled and moved with the block, taking its position (1, 2,
        // 3).
        Near(new Vector3(6, 6, 4), canvas.transform.localScale);
        Near(new Vector3(1, 2, 3), canvas.transform.position);
    }

    [Fact]
    public void DoorShowsItsNumberFlashesOnAWrongShotAndIsDestroyedAtZero()
    {
        var root = Host.Root("ArcherDoor", typeof(DoorGeneralColor));
        var door = Host.Make("Door", root.transform, typeof(BoxCollider), typeof(MeshRenderer), typeof(HPManager));
        var numbers = Host.Make("Numbers", root.transform);
        Host.Make("Front", numbers.transform, typeof(TextMeshProUGUI)); Host.Make("Back", numbers.transform, typeof(TextMeshProUGUI));
        var color = root.GetComponent<DoorGeneralColor>();
        color.materialToAssignCube = new Material("DoorBlue");
        Host.Validate(color);
        var hp = door.GetComponent<HPManager>();
        hp.Set("figure", new FigureData { figureType = "Door" }).Set("_health", 4f);
        Host.Validate(hp);
        root.SetActive(true);
        Loop.Run(0.1f);
        hp.ApplyDamage(Host.Function("subtraction", "x-c1", "", 1));
        // 4 − 1 gives 3, shown on both the Front and Back texts.
        Assert.All(new[] { 0, 1 }, i => Assert.Equal("3", numbers.transform.GetChild(i).GetComponent<TMP_Text>().text));
        // 3 ÷ 2 is not exact, so the number stays and the door flashes.
        hp.ApplyDamage(Host.Function("division", "x/c1", "", 2));
        Loop.Frame(0.02f);
        // The door is red one frame later, and 0.2 s later it is back to its DoorBlue material.
        Assert.Equal(Color.red, door.GetComponent<Renderer>().material.color);
        Loop.Run(0.2f);
        Assert.Equal("DoorBlue", door.GetComponent<Renderer>().sharedMaterial.name);
        // 3 − 3 reaches 0, which destroys the whole root.
        hp.ApplyDamage(Host.Function("subtraction", "x-c1", "", 3));
        Loop.Run(0.1f);
        Assert.True(root == null);
    }

    [Fact]
    public void TwoCubesTouchingAFusionBarrierMergeAddingTheirNumbers()
    {
        var controller = Host.Root("Fusion", typeof(FusionController));
        // The controller's list is given empty before it is switched on.
        controller.GetComponent<FusionController>().lo = new List<GameObject>();
        controller.SetActive(true);
        var barrier = Host.Floor(new Vector3(0, 0.5f, 0), new Vector3(1, 1, 6));
        barrier.GetComponent<BoxCollider>().isTrigger = true;
        // A thin trigger tagged "Enemy" that both cubes overlap, at x −0.8 and 0.8.
        barrier.tag = "Enemy";
        var a = Host.NumberedCube("StaticCube", 3, new Vector3(-0.8f, 0.5f, -2));
        var b = Host.NumberedCube("StaticCube", 4, new Vector3(0.8f, 0.5f, 2));
        foreach (var cube in new[] { a, b })
        {
            // A kinematic Rigidbody lets the cubes raise trigger events without falling.
            cube.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            cube.gameObject.AddComponent<CollisionManager>();
        }
        Loop.Run(0.5f);
        var left = new[] { a, b }.Where(c => c != null).ToList();
        Assert.Single(left);
        // 3 + 4 gives 7 on the one cube left.
        Assert.Equal("7", Host.Face(left[0]));
        // The merged cube sits at the x and z midpoint of (−0.8, −2) and (0.8, 2), which is the
        // origin.
        Near(Vector3.zero, new Vector3(left[0].transform.position.x, 0, left[0].transform.position.z));
    }
}
