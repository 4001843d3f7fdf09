/*
 * Runs the program's entry point with an empty argument array while console output is captured,
 * restoring the console afterwards even on a throw. It then checks the printed story for the
 * cube's value, the walk, the absorbed function and the HUD text.
 */
using System;
using System.IO;
using Xunit;

public class ExampleStoryTest : GameTest
{
    [Fact]
    public void TheStartJoinsAbsorbsAndShootsTheFunctionAtTheCube()
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { typeof(Host).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }); }
        finally { Console.SetOut(console); }

        var lines = output.ToString();
        Assert.Contains("Cube before: 4   HUD: \"\"", lines);
        Assert.Contains("Player walked to x = 3.00", lines);
        Assert.Contains("Absorbed: True   HUD: \"x+2\"", lines);
        Assert.Contains("Cube after:  6", lines);
    }
}
