// Test plumbing: every test starts from a fresh stand-in (objects, time, scene, devices) and the tests
// that share that static state run one at a time.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Loop.Reset();
        Debug.unityLogger.logEnabled = false;
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
    }

    public void Dispose() => Loop.Reset();
}

public static class Peek
{
    /// <summary>Reads back a field the game keeps private.</summary>
    public static T Get<T>(this object target, string field) => (T)Host.Field(target, field).GetValue(target);
}
