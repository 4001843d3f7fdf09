// The totem stack and its reset button, with SizeNumberVector sizing through TransformExtensions.
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks TotemStack, which builds one stacked piece per TotemPiece from PiecePrefab and drops the
/// pieces above when one is removed. Totem builds the stack either under an inactive "Puzzle" root
/// or as a marked template, for ButtonToResetTotem to copy. The tests activate it, then remove
/// pieces through ApplyDamage, a dodge or startDislodge, and read children, names and heights.
/// Piece reads the HPManager under stack child i.
/// </summary>
public class TotemTests : GameTest
{
    /// <summary>The totem piece prefab: FallManager and GeneralColor at its root, SizeNumberVector with HPManager "Vector" at child 0/0.</summary>
    static GameObject PiecePrefab()
    {
        // Each face is named Cara1 to Cara6 and carries its own MeshRenderer.
        var root = Loop.MarkAsset(new GameObject("TotemPiece"));
        root.AddComponent<FallManager>(); root.AddComponent<GeneralColor>();
        var piece = Host.Make("Piece", Host.Make("Level", root.transform).transform, typeof(BoxCollider), typeof(MeshRenderer), typeof(HPManager), typeof(SizeNumberVector));
        var faces = Host.Make("Faces", piece.transform);
        for (int i = 0; i < 6; i++) Host.Make("Text", Host.Make("Centre", Host.Make("Cara" + (i + 1), faces.transform, typeof(MeshRenderer)).transform).transform, typeof(TextMeshProUGUI));
        piece.GetComponent<HPManager>().Set("figure", new FigureData { figureType = "Vector" });
        return root;
    }

    /// <summary>A TotemStack with pieces of the given numbers and heights: under an inactive parent, or a prefab when asset.</summary>
    static TotemStack Totem(bool asset, System.Type[] scripts, params (float number, float height)[] pieces)
    {
        // The script types are added to one marked object, and the resulting components are handed
        // to every TotemPiece.
        var kinds = Loop.MarkAsset(new GameObject("Scripts"));
        var behaviours = scripts.Select(t => (MonoBehaviour)kinds.AddComponent(t)).ToArray();
        var go = asset ? Loop.MarkAsset(new GameObject("Totem")) : Host.Make("Totem", Host.Root("Puzzle").transform);
        var totem = go.AddComponent<TotemStack>();
        totem.totemPiecePrefab = PiecePrefab();
        var stone = new Material("Stone");
        // Pieces start blinking; the dodge test expects 0 on a piece knocked loose.
        stone.SetInt("_MustBlink", 1);
        totem.totemPieces = pieces.Select(p => new TotemPiece
        {
            number = p.number, initialGrowth = 1, finalGrowth = 2, scale = new Vector2(1.5f, p.height), materialCube = stone, scripts = behaviours,
        }).ToArray();
        // Short fall and wait times let a removal finish within half a second.
        totem.Set("fallTime", 0.2f).Set("waitBeforeFall", 0.1f);
        return totem;
    }

    static readonly System.Type[] Fixed = new System.Type[0];
    static readonly System.Type[] Movable = { typeof(MovableTotemPiece), typeof(ContactStopBlinkMovableCube) };

    /// <summary>
    /// Stack child i is a piece root; its HPManager sits deeper, on Piece.
    /// </summary>
    static HPManager Piece(TotemStack totem, int i) => totem.transform.GetChild(i).GetComponentInChildren<HPManager>();

    [Fact]
    public void PieceAtZeroIsRemovedAndThePiecesAboveFallByItsHeight()
    {
        var totem = Totem(false, Fixed, (1, 2), (2, 3), (123, 1));
        totem.transform.parent.gameObject.SetActive(true);
        Loop.Frame(0.02f);
        Assert.Equal(3, totem.transform.childCount);
        var top = totem.transform.GetChild(2);
        // Heights 2 and 3 stack the top piece at 5.
        Assert.Equal(5f, top.position.y, 3);
        Assert.Equal("123", Host.Face(Piece(totem, 2), 5));
        // SizeNumberVector: width grows with the number, texts sized by digits (through TransformExtensions).
        var piece = Piece(totem, 0).transform;
        // Scale x and z take 1.5 from scale.x, and y takes the piece's height 2.
        WorldTests.Near(new Vector3(1.5f, 2, 1.5f), piece.localScale);
        Assert.Equal(0.1f / (0.7f + 0.35f * 0.75f), piece.GetChild(0).GetChild(3).GetChild(0).GetChild(0).localScale.x, 4);
        Assert.Equal("Stone", piece.GetComponent<Renderer>().sharedMaterial.name);

        // Piece 1's number 2 minus 2 reaches 0, which removes it.
        Piece(totem, 1).ApplyDamage(Host.Function("subtraction", "x-c1", "", 2));
        Loop.Run(0.5f);
        Assert.Equal(2, totem.transform.childCount);
        // The top piece is renamed to its new index 1 and falls by the removed piece's height 3,
        // from 5 to 2.
        Assert.Equal("1", top.name);
        Assert.Equal(2f, top.position.y, 3);
    }

    [Fact]
    public void DodgeIntoAMovablePieceKnocksItLoose()
    {
        var totem = Totem(false, Movable, (1, 2), (2, 2), (3, 1));
        // The totem stands at x 4 and the player at x 1, so a dodge toward +x runs into the bottom
        // piece.
        totem.transform.parent.transform.position = new Vector3(4, 0, 0);
        totem.transform.parent.gameObject.SetActive(true);
        var player = WorldTests.PlayerAt(new Vector3(1, 0, 0));
        Loop.Run(0.5f);
        var bottom = totem.transform.GetChild(0);
        var top = totem.transform.GetChild(2);
        var dodge = player.GetComponent<Dodge>();
        dodge.OnMoveNormalized(Host.Press(new Vector2(1, 0)));
        dodge.OnDodge(Host.Press());
        Loop.Run(0.5f);
        Assert.Null(bottom.parent);
        Assert.Equal("IndependentTotemPart", bottom.name);
        // The loose piece gets a non-kinematic Rigidbody on its Piece and stops blinking.
        Assert.False(bottom.GetChild(0).GetChild(0).GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(0f, bottom.GetComponentInChildren<MeshRenderer>().material.GetFloat("_MustBlink"));
        Assert.Equal(2, totem.transform.childCount);
        Assert.Equal("1", top.name);
        // The heights were 2, 2 and 1, so the top falls from 4 to 2 by the bottom piece's height.
        Assert.Equal(2f, top.position.y, 3);
    }

    [Fact]
    public void StartDislodgeKnocksEveryMovablePieceLoose()
    {
        var totem = Totem(false, Movable, (1, 1), (2, 1), (3, 1), (4, 1));
        totem.startDislodge = true;
        var pieces = totem.transform.parent;
        pieces.gameObject.SetActive(true);
        Loop.Frame(0.02f);
        var all = Enumerable.Range(0, 4).Select(i => totem.transform.GetChild(i)).ToList();
        Loop.Run(1.2f);
        Assert.All(all, p => Assert.Null(p.parent));
        // Once every piece is loose, the TotemStack object itself is destroyed.
        Assert.True(totem == null);
    }

    [Fact]
    public void ResetButtonBuildsANewTotem()
    {
        // The asset totem is only the template; the button builds a new one from it.
        var prefabTotem = Totem(true, Fixed, (1, 1), (2, 1));
        var parent = Host.Root("Puzzle");
        var spawn = Host.Make("Spawn", parent.transform);
        spawn.transform.position = new Vector3(6, 0, 6);
        parent.SetActive(true);
        var button = WorldTests.FloorButton(typeof(ButtonToResetTotem), Vector3.zero);
        var reset = button.GetComponent<ButtonToResetTotem>();
        reset.totem = prefabTotem.gameObject; reset.parent = parent; reset.spawnReference = spawn;
        button.SetActive(true);
        WorldTests.PlayerAt(Vector3.zero);
        Loop.Run(1f);
        var built = parent.GetComponentInChildren<TotemStack>();
        Assert.NotNull(built);
        // The new totem is built at the spawn reference's position under parent.
        Assert.Equal(new Vector3(6, 0, 6), built.transform.position);
        Assert.Equal(2, built.transform.childCount);
        Assert.Equal("2", Host.Face(Piece(built, 1)));
    }
}
