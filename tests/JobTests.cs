/*
 * Plays the game end to end through Play.Run. Run is given a script of timed inputs (a time in
 * seconds, then a key, a click on an object's method, or dump) and returns a log in which each
 * line starts with its time to two decimals. Each expected time is a traced number of the game's
 * own timing. A run begins at the start panel: Space opens the story levels and Return opens level
 * 4. A folder passed to Run is shared between runs, and root starts another script, as the
 * AudioTimer test shows.
 */
using Xunit;
using static Play;

/// <summary>One test a job of the game, each played through the Player with typed input.</summary>
public class JobTests
{
    // Level 3 is reached through levels 1 and 2, played with the cheat on; it opens at 65 s.
    const string ToLevel3 = "1 key Space\n2 key M\n34 key M\n";

    [Fact]
    public void Start_PushesTheStartPanelAndPlaysItsMusic()
    {
        // Before any input, the start panel is made under Canvas and its music plays, both at
        // 0.00.
        Assert.StartsWith("0.00 Panel_Start(Clone) created under Canvas\n0.00 Main Camera plays StartMusic\n", Run("0.5 dump\n"));
    }

    [Fact]
    public void StoryMode_OpensTheCurrentLevelWithItsMusic()
    {
        string output = Run("1 key Space\n2 dump\n");
        // Space at 1 makes level 1 at once, and its music follows 0.02 s later.
        Assert.Equal(1.00f, At(output, "Panel_Level_1(Clone) created under Canvas"));
        Assert.Equal(1.02f, At(output, "Main Camera plays Level1Music\n"));
    }

    [Fact]
    public void HellMode_OpensLevel4()
    {
        string output = Run("1 key Return\n2 dump\n");
        // Return skips the story levels and opens level 4, with the same 0.02 s lag for its music.
        Assert.Equal(1.00f, At(output, "Panel_Level_4(Clone) created"));
        Assert.Equal(1.02f, At(output, "Main Camera plays Level4Music\n"));
    }

    [Fact]
    public void ChangeAudioState_HidesTheListenerSoNothingIsHeardAndShowsItAgainAfterBackHome()
    {
        // Level 1 is left unplayed, so it is lost and Panel_Lost is up by 15 s for BackHome. The
        // second click at 16 shows the listener again.
        string output = Run("0.5 click Panel_Start.ChangeAudioState\n1 key Space\n15 click Panel_Lost.BackHome\n"
            + "16 click Panel_Start.ChangeAudioState\n17 key Space\n17.5 dump\n");
        Assert.Contains("0.50 OpenAudio hidden\n0.50 CloseAudio shown\n0.50 Audio Listener hidden\n", output);
        // Once the Audio Listener object is hidden, the stub AudioSource finds no active listener
        // and marks the music as unheard.
        Assert.Contains("1.02 Main Camera plays Level1Music (nothing is heard: no active AudioListener)\n", output);
        Assert.Contains("16.00 OpenAudio shown\n16.00 CloseAudio hidden\n16.00 Audio Listener shown\n", output);
        Assert.Contains("17.02 Main Camera plays Level1Music\n", output);
        Assert.DoesNotContain("error", output);
    }

    [Fact]
    public void SheHuiRen_OpensAndCloses()
    {
        string output = Run("1 click Panel_Start.SheHuiRen\n2 click Panel_SheHuiRen.Close\n");
        Assert.Equal(1.00f, At(output, "Panel_SheHuiRen(Clone) created"));
        // Close removes the panel in the same second it is clicked.
        Assert.Equal(2.00f, At(output, "Panel_SheHuiRen(Clone) destroyed"));
    }

    [Fact]
    public void Level1_PlayedWithTheRightKeys_ShowsPhrasesAndEffectsThenPasses()
    {
        string output = Run("1 key Space\n" + RightKeys(1, 1) + "34 dump\n");
        Assert.Equal(-1, At(output, "Lost_Image shown"));
        // Level 1 opens at 1.00, so the leader's first move comes 4.92 s in and NPC 1 copies it
        // 2.4 s later. PassLevel shows 30 s in, and level 2 comes 2 s after that.
        Assert.Equal(5.92f, At(output, "Leader sprite Leader Up"));
        Assert.Equal(5.92f, At(output, "UpHint shown"));
        Assert.Equal(8.32f, At(output, "NPC 1 sprite NPC 1 Up"));
        Assert.Equal(8.32f, At(output, "UpHint shown", 8));
        float effect = At(output, "Effects shown");
        Assert.Equal(10.10f, effect);
        // The effect has to hide at the same moment the bonfire shows, counting from when the
        // effect first showed.
        Assert.Equal(At(output, "Effects hidden", effect), At(output, "Bonfire shown", effect));
        Assert.Equal(29.50f, At(output, "Volcano alpha 0 in 0.2 s"));
        Assert.Equal(29.50f, At(output, "Leader sprite Leader Idle"));
        Assert.Equal(31.00f, At(output, "PassLevel shown"));
        Assert.Equal(33.00f, At(output, "Panel_Level_2(Clone) created"));
    }

    [Fact]
    public void Level1Lost_ErruptsTheVolcanoAndShowsPanelLostAfter4Seconds()
    {
        string output = Run("1 key Space\n14 dump\n");
        float lost = At(output, "Lost_Image shown");
        // With no input, level 1 is lost 8.28 s after it opens at 1.00, and the volcano swaps for
        // its eruption at that moment.
        Assert.Equal(9.28f, lost);
        Assert.Equal(lost, At(output, "Volcano hidden"));
        Assert.Equal(lost, At(output, "VolcanoAnimation shown"));
        Assert.True(At(output, "VolcanoAnimation sprite Volcano Erupt 1", lost + 0.7f) > 0, "the eruption loops");
        // The lava has to end within 4 units of its target's height.
        Assert.InRange(Position(output, "Lava").y - Position(output, "LavaTarget").y, -4, 4);
        Assert.InRange(At(output, "Panel_Lost(Clone) created") - lost, 4, 4.05f);
    }

    [Fact]
    public void Level2_RainsUntil25Point5SecondsThenTheCloudMovesOutAndLevel3Opens()
    {
        string output = Run("1 key Space\n2 key M\n34 key M\n64 dump\n65.5 dump\n");
        // Rain starts once level 2 exists from 33 s and none is made after 58.6 s, just past 25.5
        // s into the level. Equal counts of made and destroyed drops mean the screen's trigger
        // clears every one.
        Assert.True(At(output, "Rain(Clone) created under Rainning", 33) > 0);
        Assert.Equal(-1, At(output, "Rain(Clone) created", 58.6f));
        Assert.Equal(Count(output, "Rain(Clone) created"), Count(output, "Rain(Clone) destroyed"));
        Assert.True(Position(output, "Cloud").y > 1000);
        // Level 3 opens 32 s after level 2 opened at 33.
        Assert.Equal(65.00f, At(output, "Panel_Level_3(Clone) created"));
    }

    [Fact]
    public void Level3_DrumAndSnowThenPassingReturnsHome()
    {
        string output = Run(ToLevel3 + "68 key M\n72.2 key J\n98 dump\n");
        // The drum shows struck from 69.86 to 71.86. J at 72.2 strikes it again, and it is
        // released 0.1 s later.
        Assert.Equal(69.86f, At(output, "Drum sprite Drum Strike"));
        Assert.Equal(71.86f, At(output, "Drum sprite Drum\n"));
        Assert.Equal(72.20f, At(output, "Drum sprite Drum Strike", 70));
        Assert.Equal(72.30f, At(output, "Drum sprite Drum\n", 72.2f));
        Assert.True(At(output, "Snow(Clone) created under Snowing") > 65);
        Assert.True(At(output, "Snow(Clone) destroyed") > 65);
        // Passing level 3 plays the start music and removes the level at 97, 32 s after it opened
        // at 65.
        Assert.Equal(97.00f, At(output, "Main Camera plays StartMusic", 65));
        Assert.Equal(97.00f, At(output, "Panel_Level_3(Clone) destroyed"));
    }

    [Fact]
    public void Level4_ScoresAPointAStepAndKeepsTheBestScoreAcrossRestarts()
    {
        string folder = System.IO.Directory.CreateTempSubdirectory("player").FullName;
        string output = Run("1 key Return\n13 click Panel_Lost2.BackHome\n14 key Return\n", folder);
        // The first point comes at 8.22 s and the second at 9.12 s, when the best score also
        // becomes 2. After BackHome and a new start at 14, the best still shows 2.
        Assert.Contains("8.22 CurrentScoreOnesPlace sprite 1\n", output);
        Assert.Contains("9.12 CurrentScoreOnesPlace sprite 2\n", output);
        Assert.Contains("9.12 MaxScoreOnesPlace sprite 2\n", output);
        Assert.Contains("14.00 MaxScoreOnesPlace sprite 2\n", output);
        // The second run shares the folder and shows the best score of 2 at its first second, so
        // the score was kept between runs.
        Assert.Contains("1.00 MaxScoreOnesPlace sprite 2\n", Run("1 key Return\n", folder));
    }

    [Fact]
    public void Level4_PassingAt35SecondsReturnsHome()
    {
        string output = Run("1 key Return\n2 key M\n37 dump\n");
        // With the cheat on, level 4 shows PassLevel 33 s after it opened at 1, and returns home 2
        // s later.
        Assert.Equal(34.00f, At(output, "PassLevel shown"));
        Assert.Equal(36.00f, At(output, "Main Camera plays StartMusic", 1));
        Assert.Equal(36.00f, At(output, "Panel_Level_4(Clone) destroyed"));
    }

    [Fact]
    public void Level4_StepsLessThanTheirWindowApartAreEachJudged()
    {
        // The first miss is spent with the cheat on. From 28.125 s (29.15 s here) steps are 0.225 s
        // apart: the right keys pass them up to 30.6 s, 30.825 s is missed, and 31.05 s opening loses.
        string output = Run("1 key Return\n2 key M\n28.98 key W\n29 key M\n29.2 key W\n29.43 key S\n29.66 key A\n29.88 key D\n"
            + "30.1 key W\n30.33 key S\n30.55 key A\n30.78 key D\n31.01 key W\n31.23 key S\n31.45 key W\n31.68 key S\n33 dump\n");
        Assert.InRange(At(output, "Lost_Image shown"), 32.06f, 32.1f);
    }

    [Theory]
    [InlineData("1 key Space\n", "Panel_Lost", 1)]
    [InlineData("1 key Return\n", "Panel_Lost2", 4)]
    public void LostPanel_RestartReopensTheCurrentLevelFromItsStart(string open, string panel, int level)
    {
        string output = Run(open + $"14 click {panel}.Restart\n25 dump\n");
        // Restart at 14 reopens the level 0.02 s later, and its music plays 0.02 s after that. The
        // leader's first sprite change must come the same time after the reopening as after the
        // first opening, within 0.03 s.
        float first = At(output, $"Panel_Level_{level}(Clone) created"), again = At(output, $"Panel_Level_{level}(Clone) created", 14);
        Assert.Equal(14.02f, again);
        Assert.Equal(14.04f, At(output, $"Main Camera plays Level{level}Music", 14));
        Assert.InRange(At(output, "Leader sprite", again) - again - (At(output, "Leader sprite") - first), -0.03f, 0.03f);
    }

    [Theory]
    [InlineData("1 key Space\n", "Panel_Lost", 1)]
    [InlineData("1 key Return\n", "Panel_Lost2", 4)]
    public void LostPanel_BackHomeReturnsToTheStartMusic(string open, string panel, int level)
    {
        string output = Run(open + $"14 click {panel}.BackHome\n");
        // BackHome plays the start music and removes the level in the same second.
        Assert.Equal(14.00f, At(output, "Main Camera plays StartMusic", 1));
        Assert.Equal(14.00f, At(output, $"Panel_Level_{level}(Clone) destroyed"));
    }

    [Fact]
    public void Cheat_WhileOnMissesNeverEndTheLevel()
    {
        string output = Run("1 key Space\n2 key M\n12 key M\n20 dump\n");
        // The cheat is on from 2 to 12 s and keeps level 1 going; a miss after it goes off ends
        // the level at about 13.5 s.
        Assert.InRange(At(output, "Lost_Image shown"), 13.4f, 13.6f);
    }

    [Fact]
    public void Close_LeavesTheLevelForTheStartPanelAndItsMusic()
    {
        string output = Run("1 key Space\n3 click Panel_Level_1.Close\n");
        // The start music is logged before the level is destroyed, both at 3.00.
        Assert.Contains("3.00 Main Camera plays StartMusic\n3.00 Panel_Level_1(Clone) destroyed\n", output);
    }

    [Fact]
    public void TouchButtons_FeedTheSameInputsAndTheDrumReleasesByItself()
    {
        string output = Run(ToLevel3 + "70.4 click TouchController.TouchTopButton\n70.85 click TouchController.TouchRightButton\n"
            + "71.3 click TouchController.TouchTopButton\n71.75 click TouchController.TouchDrumButton\n"
            + "72.2 click TouchController.TouchDrumButton\n76 dump\n");
        Assert.Equal(72.20f, At(output, "Drum sprite Drum Strike", 72));
        // A touch on the drum lets go by itself 0.05 to 0.09 s later.
        Assert.InRange(At(output, "Drum sprite Drum\n", 72.2f) - 72.2f, 0.05f, 0.09f);
        // Level 3's Lost_Image starts faded to alpha 0 rather than hidden, so losing shows as its
        // alpha going to 1.
        Assert.InRange(At(output, "Lost_Image alpha 1"), 74.7f, 74.8f);
    }

    [Fact]
    public void AnimationHelper_PlayOncePlaysItsSpritesOnceAndStops()
    {
        string output = Run("0.2 click AnimationHelper.PlayOnce\n2 dump\n");
        // The title's first frame is set before it plays, and it plays once, so only two sprite
        // changes are logged, ending on Title 3 before 1 s.
        Assert.Equal(2, Count(output, "Title sprite"));
        Assert.True(At(output, "Title sprite Title 3") < 1);
        // The title's position is Canvas's (960, 540) plus its own local (0, 300).
        Assert.Contains("Title (960, 840) Title 3\n", output);
    }

    [Fact]
    public void AudioTimer_LogsTheRunningCountsOfAAndD()
    {
        string output = Run("0.2 key A\n0.5 key A\n0.7 key D\n", root: "AudioTimer");
        // Each A and D press prints its own running count, so the second A prints 前奏2 and the
        // first D prints 跟着做1.
        Assert.Equal("0.20 key A\n0.20 print: 前奏1\n0.50 key A\n0.50 print: 前奏2\n0.70 key D\n0.70 print: 跟着做1\n", output);
    }
}
