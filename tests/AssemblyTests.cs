/*
 * Drives the device-assembly practice window with scene commands and checks part positions and
 * tooltips. Parts are armed one at a time, so Dz ignores moves until Jz is placed. A move that
 * ends near enough a part's target snaps it there, hides its tooltip and leaves it fixed. Return
 * reopens the practice-mode window with both parts on their targets.
 */
using UnityEngine;
using Xunit;

/// <summary>Assembly practice: one armed part at a time, snapping near its target, and Return.</summary>
public class AssemblyTests : SceneTest
{
    const string Jz = "Devices/hrq_jz", Dz = "Devices/hrq_dz";

    public AssemblyTests() => Do("show PracticeModeDeviceAssembly");

    static Vector3 Local(string path) => At(path).transform.localPosition;

    [Fact]
    public void OnlyTheArmedPartMovesAndItSnapsWithinReach()
    {
        // Jz is not placed yet, so Dz is not armed and this move leaves it where it was scattered.
        var dzScattered = Local(Dz);
        Do($"move {Dz} 0 0.1 0");
        Near(dzScattered, Local(Dz));

        Do($"focus {Jz}");
        Assert.True(Shown(Jz + "ToolTip"));
        Do("unfocus");
        Assert.False(Shown(Jz + "ToolTip"));

        Do($"move {Jz} 0 0.35 0");
        Near(new Vector3(0, 0.35f, 0), Local(Jz));
        Do($"focus {Jz}");
        Assert.True(Shown(Jz + "ToolTip"));

        // 0.25 is 0.05 from Jz's target height of 0.2, so it snaps; 0.35, at 0.15 away, did not.
        // Once placed, the part ignores the later move to 0.5.
        Do($"move {Jz} 0 0.25 0");
        Near(new Vector3(0, 0.2f, 0), Local(Jz));
        Assert.False(Shown(Jz + "ToolTip"));
        Do($"move {Jz} 0 0.5 0");
        Near(new Vector3(0, 0.2f, 0), Local(Jz));

        Do($"focus {Dz}");
        Assert.True(Shown(Dz + "ToolTip"));
        Do($"move {Dz} 0 0.3 0");
        Near(new Vector3(0, 0.3f, 0), Local(Dz));
        Do($"move {Dz} 0 0.12 0");
        Near(new Vector3(0, 0.1f, 0), Local(Dz));
    }

    [Fact]
    public void ReturnShowsPracticeModeAndPutsThePartsBack()
    {
        Do($"move {Jz} 0 0.35 0", "press Canvas/Windows/PracticeModeDeviceAssembly/Return", "wait 0.5");
        Assert.True(Shown("Canvas/Windows/PracticeMode"));
        Assert.False(Shown("Canvas/Windows/PracticeModeDeviceAssembly"));
        Near(new Vector3(0, 0.2f, 0), Local(Jz));
        Near(new Vector3(0, 0.1f, 0), Local(Dz));

        Do("press Canvas/Windows/PracticeMode/OffLine", "wait 22");
        Assert.Equal(2, IntrosPlayed); // NormalRun's Init and the menu each start the intro once
    }
}
