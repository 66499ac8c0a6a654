using System;
using Xunit;
using static Play;

/// <summary>The rules that the jobs rest on: judging, the level flow and the panel stack.</summary>
public class RuleTests
{
    [Fact]
    public void Judging_RightKeyPassesWrongKeyAndNoKeyMissAndTheSecondMissLoses()
    {
        // Level 1's first NPC steps want W, S, W at 8.3, 8.9 and 9.5 s: right, wrong, then none.
        string output = Run("1 key Space\n8.4 key W\n9 key D\n11 dump\n");
        Assert.InRange(At(output, "Lost_Image shown"), 9.85f, 9.92f);
    }

    [Theory]
    [InlineData("J", 74.7f)]
    [InlineData("W", 74.25f)]
    public void Judging_ADrumStepTakesTheDrumKeyOnly(string key, float lost)
    {
        // Level 3 opens at 65 s; its first judged steps want W, D, W, then the drum at 71.65 s.
        string output = Run($"1 key Space\n2 key M\n34 key M\n70.4 key W\n70.85 key D\n71.3 key W\n71.75 key {key}\n76 dump\n");
        Assert.InRange(At(output, "Lost_Image alpha 1"), lost, lost + 0.1f);
    }

    [Fact]
    public void Level2Lost_RaisesTheWaveAndShowsPanelLost2After3Seconds()
    {
        string output = Run("1 key Space\n2 key M\n50 dump\n");
        float lost = At(output, "Lost_Image shown", 33);
        Assert.InRange(At(output, "Panel_Lost2(Clone) created") - lost, 3, 3.05f);
        // The wave starts at (1560, 40) and rises until it is within 495 of its target.
        (float x, float y) wave = Position(output, "Wave"), target = Position(output, "WaveTarget");
        Assert.True(wave.y > 40);
        Assert.InRange(Math.Sqrt(Math.Pow(wave.x - target.x, 2) + Math.Pow(wave.y - target.y, 2)), 400, 495);
    }

    [Theory]
    [InlineData("1 key Space\n2 key M\n34 key M\n", "Lost_Image alpha 1", "Panel_Lost(Clone)")]
    [InlineData("1 key Return\n", "Lost_Image shown", "Panel_Lost2(Clone)")]
    public void Levels3And4Lost_ShowTheirLostPanelAfter3Seconds(string timeline, string lostImage, string panel)
    {
        string output = Run(timeline + "80 dump\n");
        float lost = At(output, lostImage);
        Assert.InRange(At(output, panel + " created") - lost, 3, 3.05f);
    }

    [Fact]
    public void PanelStack_TheCoveredPanelIsPausedAndResumed()
    {
        string output = Run("1 click Panel_Start.SheHuiRen\n2 key Space\n3 click Panel_SheHuiRen.Close\n4 key Space\n");
        Assert.Equal(4.00f, At(output, "Panel_Level_1(Clone) created"));
    }

    [Fact]
    public void PanelStack_PoppingAnEmptyStackDoesNothing()
    {
        // Three pops in one frame: the level, the start panel, then nothing is left to pop.
        string output = Run("1 key Space\n2 click Panel_Level_1.Close\n2 click Panel_Level_1.Close\n2 click Panel_Level_1.Close\n3 key Return\n");
        Assert.Equal(3.00f, At(output, "Panel_Level_4(Clone) created"));
    }
}
