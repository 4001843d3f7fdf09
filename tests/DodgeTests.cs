// The two-button dash (Dodge, MeshTrail), boosted on a DodgeBoost pad (DodgeBoost, DodgeBoostZone),
// slow motion after touching a "Dodgeable" zone (DodgeZone, TimeManager), one air dash per jump.
using UnityEngine;
using Xunit;

public class DodgeTests : GameTest
{
    static GameObject Scene()
    {
        Host.Managers();
        // Active, since the slow-motion test reads Time.timeScale set through it.
        Host.Root("TimeManager", typeof(TimeManager)).SetActive(true);
        // 80 units along X, room for several dashes of more than 3 units.
        Host.Floor(new Vector3(0, -0.5f, 0), new Vector3(80, 1, 20), typeof(WalkableButton));
        var prefab = Host.PlayerPrefab();
        prefab.GetComponent<Dodge>().maxDodgeSlow = 2; // the value Dodge.Start settles on: plain dashes stay plain outside a Dodgeable zone
        prefab.AddComponent<MeshTrail>().Set("meshTrailMaterial", new Material("Trail"));
        // The player's boost zone, which a DodgeBoost pad reacts to.
        var zone = Host.Make("DodgeBoostZone", prefab.transform, typeof(BoxCollider), typeof(DodgeBoostZone));
        zone.tag = "DodgeBoostZone";
        zone.GetComponent<BoxCollider>().isTrigger = true;
        var player = Host.Join(prefab, 1, new Vector3(0, 0.5f, 0));
        // Lets the joined player settle on the floor before any input.
        Loop.Run(0.2f);
        return player;
    }

    /// <summary>Dodge button with a direction held (the two buttons), as PlayerInput sends them; returns the distance moved on X.</summary>
    static float Dash(GameObject player, float seconds = 0.25f)
    {
        var dodge = player.GetComponent<Dodge>();
        float x = player.transform.position.x;
        dodge.OnMoveNormalized(Host.Press(new Vector2(1, 0)));
        dodge.OnDodge(Host.Press());
        Loop.Run(seconds);
        // Released so the player stops and the next dash starts from rest.
        dodge.OnMoveNormalized(Host.Press(Vector2.zero));
        return player.transform.position.x - x;
    }

    [Fact]
    public void DashMovesThePlayerAndABoostPadQuadruplesIt()
    {
        var pad = Host.Root("Pad", typeof(BoxCollider), typeof(DodgeBoost));
        pad.tag = "DodgeBoost";
        pad.GetComponent<BoxCollider>().isTrigger = true;
        // A 2×2 pad at the spawn point: only the first dash starts on it, the second begins clear
        // of it.
        pad.GetComponent<BoxCollider>().size = new Vector3(2, 1, 2);
        Host.Make("Ring0", pad.transform); Host.Make("Ring1", pad.transform);
        pad.SetActive(true);
        var player = Scene();
        Loop.Run(0.1f);
        Assert.Equal(0.125f, pad.transform.GetChild(0).localScale.x, 3); // the pad feels the player's boost zone

        float boosted = Dash(player);
        float plain = Dash(player);

        Assert.True(plain > 3f, $"plain dash {plain}");
        // Boosted over plain, to one decimal: 4.
        Assert.Equal(4f, boosted / plain, 1);
        // A plain dash outside a Dodgeable zone leaves time at normal speed.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SlowMotionDodgeInADodgeableZoneSlowsTimeThenRestoresItAndTheNextDodgeWorks()
    {
        var player = Scene();
        var hazard = Host.Root("Hazard", typeof(BoxCollider));
        hazard.tag = "Dodgeable";
        hazard.GetComponent<BoxCollider>().isTrigger = true;
        // Over the spawn point, so the player starts inside the zone.
        hazard.GetComponent<BoxCollider>().size = Vector3.one * 2f;
        hazard.SetActive(true);
        Loop.Run(0.1f);
        // The "Dodge" material shows the player is touching a Dodgeable zone.
        Assert.Equal("Dodge", player.GetComponent<MeshRenderer>().material.name);
        var block = player.GetComponent<BlockActions>();
        block.CantDodgeSlow();          // slow dodges off, as a shut-down player has them: refused, and no trace left
        // Both refused: zero movement in total.
        Assert.Equal(0f, Dash(player) + Dash(player), 3);
        block.CanDodgeSlow();

        var dodge = player.GetComponent<Dodge>();
        dodge.OnMoveNormalized(Host.Press(new Vector2(1, 0)));
        dodge.OnDodge(Host.Press());
        Assert.True(Loop.RunUntil(() => dodge.isDodging(), 0.1f));
        // The slow dodge runs time at a tenth of normal.
        Assert.Equal(0.1f, Time.timeScale, 3);
        // One more frame so the trail has been spawned.
        Loop.Frame(Loop.FrameTime);
        Assert.NotNull(GameObject.Find("Trail"));
        Assert.True(Loop.RunUntil(() => !dodge.isDodging(), 0.5f));
        Loop.Run(0.05f);
        dodge.OnMoveNormalized(Host.Press(Vector2.zero));
        // Time is back to normal once the dodge ends.
        Assert.Equal(1f, Time.timeScale);
        float slow = player.transform.position.x;
        Assert.True(slow > 3f, $"slow dash {slow}");
        // Away from the zone the player's own material is back.
        Assert.Equal("Player", player.GetComponent<MeshRenderer>().material.name);

        Assert.True(Dash(player) > 3f);  // a later dodge is not refused
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void OnlyOneAirDashPerJump()
    {
        var player = Scene();
        var jump = player.GetComponent<Jump>();
        jump.OnJump(Host.Press());
        // Long enough to leave the ground before dashing.
        Loop.Run(0.06f);
        Assert.True(jump.IsInAir());

        Assert.True(Dash(player) > 3f);
        Assert.Equal(0f, Dash(player), 3);  // still in the air: refused
        Assert.True(jump.IsInAir());

        Assert.True(Loop.RunUntil(() => !jump.IsInAir(), 2f));
        // A short settle after landing before the next dash.
        Loop.Run(0.1f);
        Assert.True(Dash(player) > 3f);     // landing gives the air dash back
    }
}
