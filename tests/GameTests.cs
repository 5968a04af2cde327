/*
 * Drives the built Game.dll as a child process: each test's semicolon-separated commands become
 * lines on standard input, and only output lines that start with a scene name are kept as screens.
 * Screen 0 is the state at the start and screen i follows command i, so tests find a screen by
 * counting commands. The route constants build on one another, so one play-through can reach late
 * scenes. The static log keeps the whole raw output of the latest Play call for the tests that
 * check messages that are not screens.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

// Each test runs a fresh player on typed commands and reads the screen it prints after each one.
public class GameTests
{
    // Into Main and through the opening, with its pan to the gift, back to Playing.
    const string Opening = "click Play;wait 3;right 1;wait 1;key;key;key;key;key;key;key;key;key;wait 2;key;key;wait 1";
    // Through meet_ghost, over the ghost, collect_gift_1 and the gift, into Main_Dark.
    const string ToDark = Opening + ";right 2;wait 1;key;wait 2;key;key;key;wait 1;wait 2;right 1.2;jump;right 2.5;wait 1;key;right 1;wait 2.5;wait 1.5";
    // Over the ghost again into collect_gift_2.
    const string ToGift2 = ToDark + ";wait 4;right 2;jump;right 2.5;right 0.5;wait 1";
    /// <summary>
    /// Starts with a separator so it can be appended straight onto ToGift2, and it stays separate
    /// so Count(ToGift2) marks where the gift's dialogue begins.
    /// </summary>
    const string CollectGift2 = ";key;key;key;key;wait 0.5;wait 1;key;key;wait 1";
    const string Ending = ToGift2 + CollectGift2 + ";right 2;wait 1;key;key;wait 0.3;wait 1;click BackToMenu;wait 2";

    /// <summary>
    /// Set by each Play call, so it must be read after Play in the same test.
    /// </summary>
    static string log;

    // The screens: at the start, then one after each command.
    static List<string> Play(string commands)
    {
        // Runs the game through the dotnet host from the test output directory, where Game.dll is
        // expected next to the test assembly.
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Game.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        using var player = Process.Start(start);
        // The trailing newline ends the last command as well; "a;b" is sent as "a\nb\n".
        player.StandardInput.Write(commands.Replace(';', '\n') + "\n");
        // Closing input tells the game that no more commands follow, so it can finish and
        // ReadToEnd can return.
        player.StandardInput.Close();
        // Reading all output before WaitForExit keeps the child from blocking on a full output
        // pipe while the test waits for it to exit.
        log = player.StandardOutput.ReadToEnd();
        player.WaitForExit();
        var scenes = new[] { "Menu", "Main", "Main_Dark", "End_MerryChristmas" };
        // A line's scene is the text before its first " | ", so a bare "Menu" line still matches,
        // while lines such as "Quit!" exist only in log.
        return log.Split('\n').Where(l => scenes.Contains(l.Split(" | ")[0])).ToList();
    }

    /// <summary>
    /// Equals the index of the screen after the last command, because screen 0 comes before any
    /// command; "click Play;wait 1" gives 2.
    /// </summary>
    static int Count(string commands) => commands.Split(';').Length;

    /// <summary>
    /// Reads the number after the music name in the last field: "… | Main 0.25" yields 0.25, parsed
    /// with the invariant culture so the decimal point is always a dot.
    /// </summary>
    static float Volume(string screen) => float.Parse(screen.Split(" | ").Last().Split(' ')[1], CultureInfo.InvariantCulture);

    [Fact]
    public void PlayFadesIntoMainWithSantaAtPointOneAndMusic()
    {
        // s[2] is still the menu, mid-transition, after one second, and s[3] is Main after two
        // more.
        var s = Play("click Play;wait 1;wait 2");
        Assert.Equal("Menu | MySceneManager: Circle_Rolling", s[2]);
        Assert.StartsWith("Main | Santa 0.0,0.0 Playing | Ghost", s[3]);
        Assert.EndsWith("| Main 1.00", s[3]);
    }

    [Fact]
    public void HowToPlayOpensAndCloses()
    {
        Assert.Equal(new[] { "Menu", "Menu | How to play", "Menu" }, Play("click HowToPlay;click ReturnMenu"));
    }

    [Fact]
    public void ExitQuits()
    {
        // Only the starting screen and the one after the click appear: the wait after quitting
        // prints no screen.
        Assert.Equal(2, Play("click Exit;wait 1").Count);
        Assert.Contains("Quit!", log);
    }

    [Fact]
    public void SantaWalksTurnsJumpsFromTheGroundOnlyAndLands()
    {
        // s[3] follows right 0.5, s[4] follows left 0.5, s[6] is half a second after the first
        // jump, and s[8] follows the final wait 1.
        var s = Play("click Play;wait 3;right 0.5;left 0.5;jump;wait 0.5;jump;wait 1");
        Assert.StartsWith("Main | Santa 1.5,0.0 Playing |", s[3]);
        // Turning left moves the pivot one unit so the body stays in place.
        Assert.StartsWith("Main | Santa -1.0,0.0 Playing |", s[4]);
        Assert.StartsWith("Main | Santa -1.0,2.2 Playing Jump |", s[6]);
        // The jump in the air adds nothing: Santa is down again 1.5 s after leaving the ground.
        Assert.StartsWith("Main | Santa -1.0,0.0 Playing |", s[8]);
    }

    [Fact]
    public void DialogueShowsOneLineAKeyAndPansToTheGift()
    {
        var s = Play(Opening);
        Assert.StartsWith("Main | Santa 2.5,0.0 Speaking |", s[3]);
        Assert.Contains("| \"Busy day, Christmas!\" |", s[4]);
        Assert.Contains("| \"As Santa, people's gifts are counting on me!\" |", s[5]);
        Assert.StartsWith("Main | Santa 2.5,0.0 Pausing |", s[13]);
        Assert.Contains("| \"There!\" | Main Camera: Camera_to_gift |", s[13]);
        Assert.StartsWith("Main | Santa 2.5,0.0 Speaking |", s[14]);
        Assert.Contains("| \"Alright, what about let us take that...\" |", s[15]);
        Assert.StartsWith("Main | Santa 2.5,0.0 Playing |", s[17]);
        Assert.DoesNotContain("\"", s[17]);
    }

    [Fact]
    public void RespawnPointIsWhereSantaComesBack()
    {
        var s = Play(Opening + ";right 2;wait 1;key;wait 2;key;key;key;wait 1;right 2;wait 8");
        Assert.Contains("reaching point (2) respawn point.", log);
        Assert.StartsWith("Main | Santa 6.0,0.0 Playing |", s.Last());
    }

    [Fact]
    public void FallingKillsInSlowMotionThenMainReloads()
    {
        var s = Play("click Play;wait 3;left 1;wait 1;wait 2.5;wait 3");
        Assert.Contains("Santa -4.0,-7.7 None Dead | Ghost", s[4]);
        Assert.Contains("| Main Camera: Shake |", s[4]);
        Assert.True(Volume(s[4]) < 1);
        Assert.Contains("| MySceneManager: Fade | Main 0.25", s[5]);
        Assert.StartsWith("Main | Santa 0.0,0.0 Playing |", s[6]);
        Assert.True(Volume(s[6]) > 0.8f);
    }

    [Fact]
    public void GhostPatrolsBetweenItsBoundsAndFloats()
    {
        // Skip(2) drops the start and the screen after the click, which leaves the screen after
        // wait 3 plus one screen per half-second wait, 17 in all.
        var s = Play("click Play;wait 3" + string.Concat(Enumerable.Repeat(";wait 0.5", 16))).Skip(2).ToList();
        // The third field reads "Ghost x,y", and its second word is split into the two
        // coordinates.
        var place = s.Select(l => l.Split(" | ")[2].Split(' ')[1].Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray()).ToList();
        var x = place.Select(p => p[0]).ToList();
        Assert.All(x, v => Assert.InRange(v, 11.9f, 16.1f));
        // A sample counts as a turn when the steps before and after it have opposite signs: x
        // going 12, 13, 12.5 makes (1)(−0.5) < 0.
        var turns = Enumerable.Range(1, x.Count - 2).Where(i => (x[i] - x[i - 1]) * (x[i + 1] - x[i]) < 0).Select(i => x[i]).ToList();
        Assert.True(turns.Count >= 2, string.Join(" ", x));
        // The ghost must also move up and down by at least 0.2 across the samples.
        Assert.True(place.Max(p => p[1]) - place.Min(p => p[1]) >= 0.2f);
    }

    [Fact]
    public void GiftPausesThenMainDarkLoads()
    {
        var s = Play(ToDark);
        // ToDark ends with "right 1;wait 2.5;wait 1.5", so Count − 2 is the screen right after the
        // gift is touched.
        int gift = Count(ToDark) - 2;
        Assert.StartsWith("Main | Santa 20.5,0.0 Pausing |", s[gift]);
        Assert.Contains("| Gift Collected |", s[gift]);
        // Touched while the music comes back up after the dialogue: Pausing's fade replaces that one.
        Assert.EndsWith("| MySceneManager: Fade | Main 0.25", s[gift + 1]);
        Assert.StartsWith("Main_Dark | Santa 6.0,0.0 Playing | Ghost", s[gift + 2]);
        Assert.DoesNotContain("Gift", s[gift + 2]);
    }

    [Fact]
    public void DarkLevelPansToTheHouseAndLightsSanta()
    {
        var s = Play(ToGift2 + CollectGift2);
        // s[pan − 4] is the screen after ToGift2's last command, and pan follows the four keys
        // that start CollectGift2.
        int pan = Count(ToGift2) + 4;
        Assert.StartsWith("Main_Dark | Santa 20.5,0.0 Speaking |", s[pan - 4]);
        Assert.Contains("| \"???\" |", s[pan - 4]);
        Assert.Contains("Pausing", s[pan]);
        Assert.Contains("| Main Camera: Camera_to_house | Light: Light_On |", s[pan]);
        Assert.Contains("Speaking", s[pan + 2]);
        Assert.Contains("| \"And thanks god, I can still see things around me.\" |", s[pan + 3]);
        Assert.StartsWith("Main_Dark | Santa 20.5,0.0 Playing |", s.Last());
    }

    [Fact]
    public void KnockingEndsTheGameAndBackToMenuStopsTheMusic()
    {
        var s = Play(Ending);
        // Ending ends with "key;key;wait 0.3;wait 1;click BackToMenu;wait 2", so knock is after
        // the second key and knock + 1 to knock + 4 follow the four commands after it.
        int knock = Count(Ending) - 4;
        Assert.Contains("| \"Merry...\" | MySceneManager: Fade_White", s[knock]);
        Assert.DoesNotContain("Main 0.", s[knock]);
        // The cue was the last entry: the transcript has ended.
        Assert.StartsWith("Main_Dark | Santa 25.5,0.0 Playing |", s[knock + 1]);
        Assert.DoesNotContain("\"", s[knock + 1]);
        Assert.Equal("End_MerryChristmas | End 1.00", s[knock + 2]);
        Assert.Equal("End_MerryChristmas | MySceneManager: Circle_Rolling | End 1.00", s[knock + 3]);
        Assert.Equal("Menu | MySceneManager: Circle_Rolling", s[knock + 4]);
    }

    [Fact]
    public void MusicFadesWithTheGameState()
    {
        // s[3] comes after the first "right 1", when speaking starts; s[13] is the pan and s[17]
        // and s[18] follow the last waits.
        var s = Play(Opening + ";wait 1");
        Assert.Equal(1f, Volume(s[2]));
        // Speaking fades toward LoweredValue 0.2 and stops within 0.05 of it.
        Assert.InRange(Volume(s[3]), 0.3f, 0.99f);
        Assert.Equal(0.25f, Volume(s[4]));
        Assert.Equal(0.25f, Volume(s[13]));
        Assert.InRange(Volume(s[17]), 0.5f, 0.94f);
        Assert.Equal(0.95f, Volume(s[18]));
    }

    [Fact]
    public void KeyDuringAPanDoesNotAdvanceTheDialogue()
    {
        // Dropping the wait puts both keys inside the pan, so only one line advances once speaking
        // resumes.
        var s = Play(Opening.Replace("wait 2;key;key", "key;key"));
        Assert.Contains("Pausing", s[13]);
        Assert.Contains("Speaking | Ghost", s[14]);
        Assert.Contains("| \"There!\" |", s[14]);
        Assert.Contains("| \"Alright, what about let us take that...\" |", s[15]);
    }

    [Fact]
    public void TranscriptPlaysOncePerGameAndAgainAfterPlay()
    {
        // After the opening, walking back over the same spot plays no dialogue again in the same
        // game.
        Assert.StartsWith("Main | Santa 3.1,0.0 Playing |", Play(Opening + ";left 0.5;right 0.7").Last());
        var s = Play(Ending + ";click Play;wait 3;right 1");
        // A new game after the ending starts afresh: at point (1), with the music.
        Assert.StartsWith("Main | Santa 0.0,0.0 Playing |", s[^2]);
        Assert.EndsWith("| Main 1.00", s[^2]);
        Assert.Contains("Speaking | Ghost", s[^1]);
        Assert.Contains("| \"Busy day, Christmas!\"", s[^1]);
    }

    [Fact]
    public void DyingInTheDarkLevelReloadsIt()
    {
        // Walking off past the dark level's start and waiting for the reload brings Santa back to
        // its respawn point at 6.0.
        Assert.StartsWith("Main_Dark | Santa 6.0,0.0 Playing |", Play(ToDark + ";right 3;wait 6").Last());
    }
}
