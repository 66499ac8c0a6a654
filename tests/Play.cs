using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Runs the Player as a process, in a working folder of its own, with a timeline on standard input,
/// so that no static state of the game leaks from one test into another.
/// </summary>
static class Play
{
    public static string Run(string timeline, string folder = null, string root = null)
    {
        var start = new ProcessStartInfo("dotnet")
        {
            WorkingDirectory = folder ?? Directory.CreateTempSubdirectory("player").FullName,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
        if (root != null) start.ArgumentList.Add(root);
        using Process player = Process.Start(start);
        player.StandardInput.Write(timeline);
        player.StandardInput.Close();
        string output = player.StandardOutput.ReadToEnd();
        Assert.Equal("", player.StandardError.ReadToEnd());
        player.WaitForExit();
        Assert.DoesNotContain(" error: ", output);
        return output;
    }

    /// <summary>The game time of the first line after the given time that holds the text (a line ends in "\n"), or -1.</summary>
    public static float At(string output, string text, float after = -1)
    {
        foreach (string line in output.Split('\n'))
        {
            string[] parts = line.Split(' ', 2);
            if (float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float time) && time > after && (line + "\n").Contains(text)) return time;
        }
        return -1;
    }

    public static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;

    /// <summary>Where the first dump shows the object.</summary>
    public static (float x, float y) Position(string output, string name)
    {
        Match match = Regex.Match(output, @"^ +" + Regex.Escape(name) + @" \((-?[\d.]+), (-?[\d.]+)\)", RegexOptions.Multiline);
        Assert.True(match.Success, name + " is not shown");
        return (float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture));
    }

    /// <summary>The right key for every NPC step of a level opened at the given time, read from the level's script.</summary>
    public static string RightKeys(int level, float opened)
    {
        string folder = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(folder, "src", "GameRoot.cs"))) folder = Path.GetDirectoryName(folder);
        string script = File.ReadAllText(Path.Combine(folder, "src", $"Panel_Level_{level}.cs"));
        return string.Concat(Regex.Matches(script, @"isUpdateNPCAnimation\(([\d.]+)f, (\d)\)").Select(step => string.Format(CultureInfo.InvariantCulture,
            "{0:0.00} key {1}\n", opened + float.Parse(step.Groups[1].Value, CultureInfo.InvariantCulture) / 2 + 0.1f, "WSAD"[step.Groups[2].Value[0] - '1'])));
    }
}
