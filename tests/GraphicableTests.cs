// Graphicable cubes placed and moved by their numbers, linked lists, and their reset button.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks that graphicable cubes are placed by their values, move along their axis when a function
/// hits them, and return to their first values on reset.
/// </summary>
public class GraphicableTests : GameTest
{
    /// <summary>A graphicable cube: root (GeneralColor) → holder → cube (HPManager, the Graphicable kind) → faces → six faces → centre → text.</summary>
    static GameObject Cube<T>(GameObject root, string figureType) where T : Graphicable
    {
        root.AddComponent<GeneralColor>();
        // Holder sits between the root and the cube. The cube's placement is read as
        // transform.parent.localPosition, which is Holder's position.
        var cube = Host.Make("Cube", Host.Make("Holder", root.transform).transform, typeof(BoxCollider), typeof(MeshRenderer), typeof(HPManager), typeof(T));
        var faces = Host.Make("Faces", cube.transform);
        for (int i = 0; i < 6; i++) Host.Make("Text", Host.Make("Centre", Host.Make("Face" + i, faces.transform, typeof(MeshRenderer)).transform).transform, typeof(TextMeshProUGUI));
        cube.GetComponent<HPManager>().Set("figure", new FigureData { figureType = figureType });
        return cube;
    }

    [Fact]
    public void ManagerPlacesItsCubesByTheirNumbersAndAShotMovesOneAlongItsAxis()
    {
        var manager = Host.Root("Graphic", typeof(GraphicableManager)).GetComponent<GraphicableManager>();
        Cube<Graphicable>(manager.graphicableCube = Loop.MarkAsset(new GameObject("GraphicableCube")), "GraphicableCube");
        // Each element's x, y and z become that cube's holder position. For example, the first
        // element appears at (2, 3, 4) under child 0 of the manager.
        manager.graphicableElements = new List<GraphicableElement>
        {
            new GraphicableElement { healthPosition = new Vector4(2, 3, 4, 0) },
            new GraphicableElement { healthPosition = new Vector4(-1, 0, 5, 0) },
        };
        manager.gameObject.SetActive(true);
        Loop.Frame(0.02f);
        var first = manager.transform.GetChild(0).GetComponentInChildren<HPManager>();
        WorldTests.Near(new Vector3(2, 3, 4), first.transform.parent.localPosition);
        WorldTests.Near(new Vector3(-1, 0, 5), manager.transform.GetChild(1).GetChild(0).localPosition);
        // Opposite faces show the same coordinate. Faces 0 and 2 show z 4, faces 1 and 3 show x 2,
        // and faces 4 and 5 show y 3.
        Assert.Equal(new[] { "4", "2", "4", "2", "3", "3" }, Enumerable.Range(0, 6).Select(i => Host.Face(first, i)));

        // The function x+3 on the x axis moves the first cube from x 2 to x 5 within 1.1 s, and
        // face 1 then shows 5.
        BulletCollider.ApplyFunction(first, Host.Function("addition", "x+c1", "", 3), BulletEffect.XAXIS);
        Loop.Run(1.1f);
        WorldTests.Near(new Vector3(5, 3, 4), first.transform.parent.localPosition);
        Assert.Equal("5", Host.Face(first, 1));

        BulletCollider.ApplyFunction(first, Host.Function("addition", "x+c1", "", 3), BulletEffect.XAXIS);
        Loop.Run(0.5f);
        first.gameObject.SetActive(false);   // switched off mid-move, then on again and reset
        first.gameObject.SetActive(true);
        // After being switched off and back on during a second move, ResetPosition must still
        // bring back the first values: position (2, 3, 4), health 2, and faces 1 and 0 showing 2
        // and 4.
        first.GetComponent<Graphicable>().ResetPosition();
        Loop.Run(1.1f);
        WorldTests.Near(new Vector3(2, 3, 4), first.transform.parent.localPosition);
        Assert.Equal((2f, "2", "4"), (first.Health, Host.Face(first, 1), Host.Face(first, 0)));
    }

    [Fact]
    public void LinkedListMovesOnlyWhenAllItsCubesAreHitAndTheResetButtonBringsThemBack()
    {
        var floating = Loop.MarkAsset(new GameObject("FloatingText", typeof(FloatingText)));
        Host.Make("Text", floating.transform, typeof(TextMeshProUGUI));
        var graphic = Host.Root("Graphic", typeof(GraphicableModifyList));
        graphic.transform.position = new Vector3(10, 0, 0);
        // Cube i gets value n: cube 0 has n 1 and sits at z 0, cube 1 has n 2 and sits at z 3.
        // Each holder's y equals n, the first cube is a y-cube and the second an x-cube.
        var cubes = new[] { 1f, 2f }.Select((n, i) =>
        {
            var root = Host.Make("Cube" + i, graphic.transform);
            root.transform.localPosition = new Vector3(0, 0, 3 * i);
            var cube = Cube<GraphicableModify>(root, "GraphicableCubeModify");
            cube.transform.parent.localPosition = new Vector3(0, n, 0);
            cube.GetComponent<GraphicableModify>().currentTypeCube = i == 0 ? GraphicableModify.TypeCube.YCUBE : GraphicableModify.TypeCube.XCUBE;
            cube.AddComponent<FloatingTextManager>().Set("text", floating);
            cube.GetComponent<HPManager>().Set("_health", n);
            return cube.GetComponent<HPManager>();
        }).ToArray();
        // The reset button lists the graphic's root, so pressing it acts on both cubes.
        var button = WorldTests.FloorButton(typeof(ResetGraphicablesButton), Vector3.zero);
        button.GetComponent<ResetGraphicablesButton>().Graphics.Add(graphic);
        graphic.SetActive(true);
        var up = Host.Function("addition", "x+c1", "", 2);

        BulletCollider.ApplyFunction(cubes[0], up, BulletEffect.NORMAL);
        Loop.Run(1f);
        // Hitting only one cube of the list changes nothing and shows the floating text "Sin
        // efecto".
        Assert.Equal("Sin efecto", Object.FindObjectOfType<FloatingText>().GetComponentInChildren<TMP_Text>().text);
        Assert.Equal(1f, cubes[0].Health);
        Assert.Equal(1f, cubes[0].transform.parent.localPosition.y);

        foreach (var cube in cubes) BulletCollider.ApplyFunction(cube, up, BulletEffect.NORMAL);
        Loop.Run(1.2f);
        Assert.Equal(new[] { "3", "4" }, cubes.Select(c => Host.Face(c)));
        // With both cubes hit by x+2, their values become 3 and 4. The y-cube's holder moves to y
        // 3. The x-cube's holder moves to x 4 and keeps y 2.
        Assert.Equal(new[] { new Vector3(0, 3, 0), new Vector3(4, 2, 0) }, cubes.Select(c => c.transform.parent.localPosition));
        Assert.Equal("BulletsC/XAXIS", cubes[1].GetComponent<MeshRenderer>().material.name);

        button.SetActive(true);
        // The player stepping on the activated button at the origin brings both cubes back to
        // values 1 and 2 and their first holder positions within 1.6 s.
        WorldTests.PlayerAt(Vector3.zero);
        Loop.Run(1.6f);
        Assert.Equal(new[] { "1", "2" }, cubes.Select(c => Host.Face(c)));
        Assert.Equal(new[] { new Vector3(0, 1, 0), new Vector3(0, 2, 0) }, cubes.Select(c => c.transform.parent.localPosition));
    }
}
