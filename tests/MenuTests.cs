using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Menus, popups and the outside services' stand-ins, through the scene the host builds.
/// </summary>
public class MenuTests
{
    // With seed 11 the first shot slices and the second touches a red ball: game over with 1.
    const string OneSliceThenGameOver = HostRun.StartGame + "; drag 540 700 900 1300; frames 300; drag 540 960 100 900; frames 200";

    [Fact]
    public void Pause_stops_the_game_until_resume()
    {
        HostRun.FreshPlayer();

        string output = HostRun.Play(HostRun.StartGame + "; show; click Button_Pause; frames 30; show; drag 540 700 900 1300; frames 60; show; click Pause_Resume; frames 12; show", "2");
        // The pattern only matches lines reporting exactly one enemy, and the asserts below index
        // four matches, so each of the four shows must list one enemy.
        MatchCollection enemies = Regex.Matches(output, @"enemies 1 \(.*\)");

        Assert.Equal("INGAME", HostRun.Last(output, "state"));
        Assert.Contains("popup PopUp_Pause, cover 0.70", output);
        // The first three shows, taken before the pause, after 30 paused frames and after a drag
        // while paused, must list identical enemies; only the show after Pause_Resume may differ.
        Assert.Equal(enemies[0].Value, enemies[1].Value);
        Assert.Equal(enemies[1].Value, enemies[2].Value);
        Assert.NotEqual(enemies[2].Value, enemies[3].Value);
        // The drag made during the pause must not have fired a shot: the slicer is still waiting
        // and the score stays 0.
        Assert.StartsWith("waiting", HostRun.Last(output, "slicer"));
        Assert.Equal("0", HostRun.Last(output, "score"));
        Assert.Equal("none", HostRun.Last(output, "popup"));
    }

    [Fact]
    public void How_to_play_fades_in_and_turns_its_pages()
    {
        HostRun.FreshPlayer();

        // The first HowToPlay_Next click comes before any frame has run, while the popup is still
        // fading in, so the host rejects it; after 3 frames the cover is partial (0.1 to 0.9), and
        // after 20 more it is full.
        string output = HostRun.Play("frames 2; click Button_HowToPlay; click HowToPlay_Next; frames 3; show; frames 20; show; " + HostRun.CloseHowToPlay + "; show", "11");

        Assert.Contains("? HowToPlay_Next takes no touch now", output);
        Assert.Matches(@"popup PopUp_HowToPlay, cover 0\.[1-9]", output);
        Assert.Contains("popup PopUp_HowToPlay, cover 1.00", output);
        // The banner is hidden while the popup is open; after the five clicks of CloseHowToPlay,
        // no popup remains and the banner is shown again.
        Assert.Contains("banner hidden", output);
        Assert.Equal("none", HostRun.Last(output, "popup"));
        Assert.Equal("shown", HostRun.Last(output, "banner"));
    }

    [Fact]
    public void Leaderboard_signs_in_when_needed_and_holds_the_best_score()
    {
        HostRun.FreshPlayer();

        string posted = HostRun.Play(OneSliceThenGameOver + "; show; click Button_Leaderboard", "11");
        Assert.DoesNotContain("Button_Achievement", HostRun.Last(posted, "buttons"));
        Assert.Contains("[PlayGames]   YOUR_LEADERBOARD_ID best 1", posted);

        // With one sign-in set to fail, the output contains a failed sign-in, and the click line
        // is directly followed by a successful sign-in and the leaderboard, so the click itself
        // signs in.
        string signedOut = HostRun.Play("frames 2; click Button_Leaderboard", "11", new Dictionary<string, string> { { "PLAYGAMES_FAILING_SIGNINS", "1" } });
        Assert.Contains("[PlayGames] sign-in failed", signedOut);
        Assert.Matches(@"> click Button_Leaderboard\n\[PlayGames\] sign-in succeeded\n\[PlayGames\] leaderboard:", signedOut);
    }

    [Fact]
    public void Share_sends_the_score_through_the_android_share_intent()
    {
        HostRun.FreshPlayer();

        string output = HostRun.Play(OneSliceThenGameOver + "; click Button_Share", "11");

        // The expected message is built in the test process from the same English strings the game
        // uses. The order action, extra, type is the order in which the stub's intent recorded
        // them.
        TextSet.Initialize(SystemLanguage.English);
        string message = TextSet._ShareScore_Message_Front + " 1 " + TextSet._ShareScore_Message_Rear;
        Assert.Contains("[Android] startActivity action=android.intent.action.SEND extra android.intent.extra.TEXT=" + message + " type=text/plain", output);
    }

    [Fact]
    public void Catalogue_lists_the_apps_and_opens_them()
    {
        HostRun.FreshPlayer();
        // This folder lets the host see Sample Runner as installed; finally removes it so later
        // tests do not see it.
        Directory.CreateDirectory("/data/data/org.example.SampleRunner");
        try
        {
            string output = HostRun.Play("click Button_Catalogue; frames 1; show; frames 2; show; frames 20; show; click Catalogue_Recent; show; "
                + "click Slot_MostRecent; click Slot(Clone) 1; click Catalogue_Close; show", "11");

            // Both orders of the two installed apps must appear among the shows.
            Assert.Contains("catalogue recent Sample Puzzle [NEW]; Sample Runner [installed] This game [installed]", output);
            Assert.Contains("catalogue recent Sample Puzzle [NEW]; This game [installed] Sample Runner [installed]", output);
            Assert.Contains("new arrival yes", output);
            // An app that is not installed opens its URL, while an installed one starts through
            // its launch intent, which the stub fills with package and then action.
            Assert.Contains("[Application] OpenURL https://example.org/apps/SamplePuzzle", output);
            Assert.Contains("[Android] startActivity package=org.example.SampleRunner action=android.intent.action.MAIN", output);
            Assert.Equal("none", HostRun.Last(output, "popup"));

            // The save is not cleared between the two runs, so "no" means the first run's visit to
            // the new arrival carried over.
            string next = HostRun.Play("click Button_Catalogue; frames 30; show", "11");
            Assert.Equal("no", HostRun.Last(next, "new arrival"));
        }
        finally
        {
            Directory.Delete("/data/data/org.example.SampleRunner");
        }
    }

    [Fact]
    public void Catalogue_keeps_loading_without_the_backend()
    {
        HostRun.FreshPlayer();

        // The data file path does not exist, so loading never ends; the two shows, 50 frames
        // apart, must report different spinner positions, and the catalogue must still close.
        string output = HostRun.Play("click Button_Catalogue; frames 100; show; frames 50; show; click Catalogue_Close; show", "11",
            new Dictionary<string, string> { { "PARSE_DATA_FILE", "/nonexistent/data.json" } });

        MatchCollection spinner = Regex.Matches(output, @"catalogue loading, spinner at (\d+)");
        Assert.Equal(2, spinner.Count);
        Assert.NotEqual(spinner[0].Groups[1].Value, spinner[1].Groups[1].Value);
        Assert.Equal("none", HostRun.Last(output, "popup"));
    }

    /// <summary>A saved run at 19 points, written as the game writes it.</summary>
    static void SaveRunAt19()
    {
        // These statics belong to the test process, not the host. persistentDataPath is set to
        // SaveFolder so that what UserData stores lands where the next host process looks.
        Application.platform = RuntimePlatform.Android;
        Application.persistentDataPath = HostRun.SaveFolder;
        AppConfig.Initialize();
        UserData.Load();
        InGame_Imp._StageWidth = InGame_Imp._InitialStageWidth;
        PlayStatus status = new PlayStatus();
        status.Initialize();
        status._Score.UpdateValue(19);
        UserData._PlayStatus = status;
    }

    [Fact]
    public void Giftiz_badge_mission_and_app_pause()
    {
        HostRun.FreshPlayer();
        SaveRunAt19();

        // The first slice reaches 20; the second shot touches a red ball.
        string output = HostRun.Play("frames 40; drag 540 700 900 1300; frames 300; drag 540 960 100 900; frames 300; show; "
            + "click Button_Giftiz; pause; resume; frames 2; show", "12");

        // Crossing 20 points must report the Giftiz mission exactly once. The badge logo appears
        // afterwards and returns to the plain logo once the button is clicked.
        Assert.Single(Regex.Matches(output, @"\[Giftiz\] missionComplete"));
        Assert.Contains("state GAMEOVER", output);
        Assert.Contains("giftiz giftiz_logo_badge", output);
        Assert.Contains("[Giftiz] buttonClicked", output);
        // onPause prints as soon as pause arrives, but onResume only after the next frames
        // command.
        Assert.Matches(@"> pause\n\[Giftiz\] onPause\n> resume\n> frames 2\n\[Giftiz\] onResume", output);
        Assert.Equal("giftiz_logo", HostRun.Last(output, "giftiz"));
    }

    [Fact]
    public void Banner_and_interstitial()
    {
        HostRun.FreshPlayer();

        string output = HostRun.Play("frames 2; show; " + OneSliceThenGameOver + "; show; click Interstitial_Close; show", "11");

        // Other lines may sit between the state line and the banner line; at TOP no interstitial
        // shows, at GAMEOVER it does, and Interstitial_Close hides it.
        Assert.Matches(@"state TOP\n(.*\n)*banner shown\ninterstitial hidden\ngiftiz giftiz_logo", output);
        Assert.Matches(@"state GAMEOVER\n(.*\n)*banner shown\ninterstitial shown", output);
        Assert.Equal("hidden", HostRun.Last(output, "interstitial"));
    }
}
