// Portals: InteractableZone → MainPortal/Portal → RoomManager, and PortalActivate.
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Checks teleporting through portals. World builds a floor, a room template holding a Portal that
/// leads back to Back, a RoomManager that holds that template, and a MainPortal that leads to
/// RoomFin. The tests press interact by calling the player's InteractableZone callback directly,
/// step the loop, and read positions and Rooms, the count of live Portal components. Rooms reads 0
/// after a return trip, so neither the marked template's Portal nor the MainPortal is counted.
/// World has to run before any player joins. PortalActivate is tested apart, with a ConditionZone.
/// </summary>
public class PortalTests : GameTest
{
    /// <summary>
    /// With two players, each keeps its x offset from the destination: p1 leaves from x −2 and
    /// lands at 48, p2 leaves from 2 and lands at 52. A lone player lands on RoomFin.x itself.
    /// </summary>
    static readonly Vector3 RoomFin = new Vector3(50, 0, 0), Back = new Vector3(0, 0, 0);

    /// <summary>Managers, ground, RoomManager with its room prefab (Room → Portals → Portal back to Back), and a MainPortal at x −2.</summary>
    static MainPortal World()
    {
        Host.Managers();
        Host.Floor(new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20));
        var room = Loop.MarkAsset(new GameObject("Room"));
        room.transform.position = RoomFin;
        Host.Make("Floor", room.transform, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(20, 1, 20);
        // Child 0 is the Floor made just above; lowering it by half its height puts its top at the
        // room's y 0, level with the main floor.
        room.transform.GetChild(0).localPosition = new Vector3(0, -0.5f, 0);
        var portal = Host.Make("Portal", Host.Make("Portals", room.transform).transform, typeof(BoxCollider), typeof(Portal));
        // Local to Portals at the room's origin, this puts the room's portal at world (48, 0.5,
        // 0), the spot where p1 lands, so the second Interact happens inside it.
        PortalCollider(portal, new Vector3(-2, 0.5f, 0));
        portal.GetComponent<Portal>().PositionFin = Back;

        // Host.Root objects start inactive, so the template is assigned before SetActive, which
        // runs the manager's Awake and OnEnable.
        var rm = Host.Root("RoomManager", typeof(RoomManager));
        rm.GetComponent<RoomManager>().roomPrefab = room;
        rm.SetActive(true);
        var main = Host.Root("MainPortal", typeof(BoxCollider), typeof(MainPortal));
        // At world (−2, 0.5, 0), the point where p1 joins, so p1 starts inside this trigger.
        PortalCollider(main, new Vector3(-2, 0.5f, 0));
        main.GetComponent<MainPortal>().PositionFin = RoomFin;
        main.SetActive(true);
        return main.GetComponent<MainPortal>();
    }

    /// <summary>
    /// Tags the portal "Interactable" and gives it a 2-unit trigger box, so a player standing on
    /// localPosition is inside it.
    /// </summary>
    static void PortalCollider(GameObject portal, Vector3 localPosition)
    {
        portal.tag = "Interactable";
        portal.transform.localPosition = localPosition;
        portal.GetComponent<BoxCollider>().isTrigger = true;
        portal.GetComponent<BoxCollider>().size = Vector3.one * 2f;
    }

    /// <summary>The interact button pressed and let go, as the input system calls InteractableZone.Interact.</summary>
    static void Interact(GameObject player)
    {
        // Child 3 of the player prefab holds the InteractableZone.
        var zone = player.transform.GetChild(3).GetComponent<InteractableZone>();
        zone.Interact(Host.Release());
        zone.Interact(new InputAction.CallbackContext(InputActionPhase.Started));
        // One frame lets the zone and the portal react before the caller asserts.
        Loop.Frame(Loop.FrameTime);
    }

    static int Rooms => Object.FindObjectsOfType<Portal>().Length;

    [Fact]
    public void MainPortalTakesBothPlayersIntoANewRoomAndItsPortalBringsThemBack()
    {
        World();
        var prefab = Host.PlayerPrefab();
        var p1 = Host.Join(prefab, 1, new Vector3(-2, 0.5f, 0));
        var p2 = Host.Join(prefab, 2, new Vector3(2, 0.5f, 0));
        Loop.Run(0.1f);

        Interact(p1);
        // The room exists as soon as the interact frame has run, about 2 s before the players
        // arrive.
        Assert.Equal(1, Rooms);
        float asked = Time.time;
        Assert.True(Loop.RunUntil(() => p1.transform.position.x == RoomFin.x - 2, 3f));
        // The teleport comes about two seconds after the press; the check is to one decimal.
        Assert.Equal(2f, Time.time - asked, 1);
        Assert.Equal(new Vector3(48, 0.75f, 0), p1.transform.position);
        Assert.Equal(new Vector3(52, 0.75f, 0), p2.transform.position);

        Loop.Run(0.5f);
        Interact(p1); // at the room's portal
        Assert.True(Loop.RunUntil(() => p1.transform.position.x == Back.x - 2, 3f));
        Assert.Equal(new Vector3(2, 0.75f, 0), p2.transform.position);
        Loop.Frame(Loop.FrameTime);
        // The room is only gone one frame after the players reach Back.
        Assert.Equal(0, Rooms);

        Loop.Run(0.5f);
        Interact(p1); // back on the MainPortal: a new room
        Assert.Equal(1, Rooms);
        Assert.True(Loop.RunUntil(() => p1.transform.position.x == RoomFin.x - 2, 3f));

        p1.transform.position = new Vector3(-2, 0.5f, 0); // on the MainPortal again, the room still standing
        Loop.Run(0.5f);
        Interact(p1);
        Loop.Run(2.5f);
        // A room still stands, so the MainPortal neither builds a second one nor moves either
        // player.
        Assert.Equal(1, Rooms);
        Assert.Equal(-2f, p1.transform.position.x);
        Assert.Equal(RoomFin.x + 2, p2.transform.position.x);
    }

    [Fact]
    public void WhileTheRoomStandsMainPortalDoesNotTeleportALonePlayer()
    {
        World();
        var p = Host.Join(Host.PlayerPrefab(), 1, new Vector3(-2, 0.5f, 0));
        Loop.Run(0.1f);

        Interact(p);
        Assert.True(Loop.RunUntil(() => p.transform.position.x == RoomFin.x, 2.1f));
        Assert.Equal(new Vector3(50, 0.75f, 0), p.transform.position);

        p.transform.position = new Vector3(-2, 0.5f, 0); // back on the MainPortal, the room still standing
        Loop.Run(0.5f);
        Interact(p);
        // The zone is marked as used even though no teleport follows.
        Assert.True(p.transform.GetChild(3).GetComponent<InteractableZone>().Get<bool>("hasInteracted")); // MainPortal took it
        Loop.Run(2.5f);
        Assert.Equal(1, Rooms);
        Assert.Equal(-2f, p.transform.position.x);
        Assert.Equal(0f, p.transform.position.z);
    }

    [Fact]
    public void PortalActivateShowsItsPortalTwoSecondsAfterItsConditionHolds()
    {
        Host.Managers();
        Host.Floor(new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20));
        var p = Host.Join(Host.PlayerPrefab(), 1, new Vector3(0, 0.5f, 0));
        var zone = Steps.Zone(new Vector3(4, 0.5f, 0), Vector3.one);
        var activate = Host.Root("PortalActivate", typeof(PortalActivate));
        var portal = Host.Make("Portal", activate.transform);
        portal.SetActive(false);
        activate.GetComponent<PortalActivate>().condition = zone;
        activate.GetComponent<PortalActivate>().positionIni = new Vector3(6, 0, 3);
        activate.SetActive(true);

        Loop.Run(3f);
        // With the condition unmet, three idle seconds leave the portal hidden.
        Assert.False(portal.activeSelf);
        var move = p.GetComponent<Movimiento>();
        move.OnMove(Host.Press(new Vector2(1, 0)));
        Assert.True(Loop.RunUntil(() => zone.GetCondition(), 2f));
        move.OnMove(Host.Release(Vector2.zero));
        Loop.Run(1.9f);
        Assert.False(portal.activeSelf);
        // 1.9 s after the condition holds it is still hidden; 0.2 s later it is shown, so the
        // delay is two seconds.
        Loop.Run(0.2f);
        Assert.True(portal.activeSelf);
        // The portal shows at positionIni raised by 0.01 on y.
        Assert.Equal(new Vector3(6, 0.01f, 3), portal.transform.position);
    }
}
