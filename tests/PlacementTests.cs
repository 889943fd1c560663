/*
 * Drives the InKind placement panel through SceneTest's host commands and reads its labels back as
 * numbers, covering stepping and hold repeat, saving on exit and reloading in a rebuilt scene, a
 * scanned code moving Env, and the equipment toggle.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The InKind placement panel: steps, hold repeat, save and load, scanned code, equipment toggle.</summary>
public class PlacementTests : SceneTest
{
    const string P = "Canvas/Placement/";

    /// <summary>
    /// Runs after the base constructor has built the scene, so every test starts with the panel
    /// already open.
    /// </summary>
    public PlacementTests() => Do("press Canvas/Windows/ModelSelect/InKind", "wait 0.5");

    [Fact]
    public void PressStepsOnceByFactorWhileHoldRepeats()
    {
        float start = Number(P + "MoveXValue");
        Do($"press {P}MoveXValueAdd", "wait 1");
        float pressed = Number(P + "MoveXValue");
        Assert.Equal(0.01, pressed - start, 4);

        Do($"hold {P}MoveXValueAdd 1.5");
        // Rounding the change divided by the 0.01 step absorbs float error; at the rate noted
        // below, a 1.5 s hold gives 1 + 1.0 / 0.04 = 26 steps.
        int steps = (int)Math.Round((Number(P + "MoveXValue") - pressed) / 0.01f);
        Assert.InRange(steps, 20, 30); // one at once, then every 0.04 s after 0.5 s

        float released = Number(P + "MoveXValue");
        Do("wait 1");
        Assert.Equal(released, Number(P + "MoveXValue"));
    }

    [Fact]
    public void ExitSavesThePlacementAndTheNextInKindStartLoadsItWithYForced()
    {
        // Moves X and Y away from -2.5 and -1.25, so the checks after reload can only pass if X
        // was loaded and Y was forced.
        Do($"hold {P}MoveXValueAdd 1", $"press {P}MoveYValueAdd", $"press {P}MoveYValueAdd");
        float x = Number(P + "MoveXValue");
        Assert.NotEqual(-2.5f, x);
        Assert.NotEqual(-1.25f, Number(P + "MoveYValue"));

        Do("press ControlCanvas/IconManStep/ManIcon1", "wait 0.5");
        Assert.True(EngineLoop.quitRequested);
        Assert.True(File.Exists(Path.Combine(dataDir, "InKindEnvMoveData.json")));

        // Rebuilds on the same dataDir, so the new scene reads the file that was just saved.
        Build();
        Do("press Canvas/Windows/ModelSelect/InKind", "wait 0.5");
        Assert.Equal(x, Number(P + "MoveXValue"));
        Assert.Equal(-1.25f, Number(P + "MoveYValue"));
        Assert.Equal(x, At("Env").transform.position.x, 3);
    }

    [Fact]
    public void ScannedCodeOffsetsEnv()
    {
        var before = At("Env").transform.position;
        Do("qr 1 0 0");
        Near(before + new Vector3(1, 0, 0), At("Env").transform.position);
    }

    [Fact]
    public void HideEquipmentTogglesDopAndTheHint()
    {
        Assert.True(Shown("Env/dop"));
        Assert.Equal("隐藏装置", Text(P + "EquiHInt"));

        // One press hides both dop and dop_kzs and swaps the hint text; the second press restores
        // them.
        Do($"press {P}HIdeEquipment");
        Assert.False(Shown("Env/dop"));
        Assert.False(Shown("Env/dop_kzs"));
        Assert.Equal("显示装置", Text(P + "EquiHInt"));

        Do($"press {P}HIdeEquipment");
        Assert.True(Shown("Env/dop"));
        Assert.True(Shown("Env/dop_kzs"));
        Assert.Equal("隐藏装置", Text(P + "EquiHInt"));
    }
}
