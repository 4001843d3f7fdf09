// Test plumbing: every test starts from a fresh stand-in (objects, time, scene, devices) and the tests
// that share that static state run one at a time.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base for every test class: shared static state is wiped in the constructor and again in Dispose.
/// A test that fails halfway still leaves nothing for the next one.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Loop.Reset();
        Debug.unityLogger.logEnabled = false;
        // Invariant culture makes float.ToString match the expected face texts. It also fixes how
        // domain strings such as "0,3" are read, whatever the machine's culture.
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
    }

    /// <summary>
    /// Captured once so Dispose can restore Console.Error after any test that redirects it.
    /// </summary>
    static readonly System.IO.TextWriter stderr = Console.Error;

    public void Dispose()
    {
        Loop.Reset();
        Console.SetError(stderr);
    }
}

public static class Peek
{
    /// <summary>Reads back a field the game keeps private.</summary>
    public static T Get<T>(this object target, string field) => (T)Host.Field(target, field).GetValue(target);
}

/// <summary>Scene steps that tests in several files take.</summary>
public static class Steps
{
    /// <summary>Holds a move direction for a while, then lets go, as a player does.</summary>
    public static void Walk(GameObject player, Vector2 direction, float seconds)
    {
        var move = player.GetComponent<Movimiento>();
        move.OnMove(Host.Press(direction));
        Loop.Run(seconds);
        // A press with a zero vector stops the walk.
        move.OnMove(Host.Press(Vector2.zero));
    }

    /// <summary>A ConditionZone: a trigger box that holds once a player walks in.</summary>
    public static ConditionZone Zone(Vector3 center, Vector3 size)
    {
        var zone = Host.Root("Zone", typeof(BoxCollider), typeof(ConditionZone));
        zone.transform.position = center;
        zone.GetComponent<BoxCollider>().isTrigger = true;
        zone.GetComponent<BoxCollider>().size = size;
        // Activated only after its position and size are set, so the zone starts with its final
        // box.
        zone.SetActive(true);
        return zone.GetComponent<ConditionZone>();
    }
}
