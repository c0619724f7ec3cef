using Xunit;

/// <summary>
/// Checks the launch path: after ClearSave the first run opens the tutorial, and any later run
/// opens the title. A fresh player then starts a game and slices the field once.
/// </summary>
public class StartTests
{
    [Fact]
    public void First_launch_opens_the_tutorial_and_a_later_launch_the_title()
    {
        HostRun.ClearSave();

        // Closing HowToPlay leaves no popup; the second Run, with no clear between, lands on TOP,
        // so the first launch has left a saved flag.
        string first = HostRun.Run("frames 30; show; " + HostRun.CloseHowToPlay + "; frames 5; show");
        Assert.Contains("state TUTORIAL", first);
        Assert.Contains("popup PopUp_HowToPlay", first);
        Assert.Equal("none", HostRun.Last(first, "popup"));

        string second = HostRun.Run("frames 30; show");
        Assert.Equal("TOP", HostRun.Last(second, "state"));
        Assert.Equal("none", HostRun.Last(second, "popup"));
    }

    [Fact]
    public void A_drag_to_the_upper_right_slices_the_field()
    {
        HostRun.FreshPlayer();

        // The tap at the screen centre leaves the title; the drag toward the upper right then
        // slices.
        string output = HostRun.Run("frames 10; tap 540 960; frames 40; drag 540 700 900 1300; frames 130; show; frames 170; show");

        Assert.Equal("INGAME", HostRun.Last(output, "state"));
        Assert.True(int.Parse(HostRun.Last(output, "score")) >= 1);
        Assert.Equal("2", HostRun.Last(output, "turn"));
        // The corners must differ from the starting diamond.
        Assert.NotEqual("right (5.00, 0.00) top (0.00, 5.00) left (-5.00, 0.00) bottom (0.00, -5.00)", HostRun.Last(output, "corners"));
        Assert.Contains("[Sound] Success", output);
        // The view zooms to the new field and is restored, and the second turn has two red balls.
        Assert.Contains("camera grey 0.00 at (-0.99, 0.00)", output);
        Assert.EndsWith("at (0.00, 0.00) size 9.78", HostRun.Last(output, "pieces"));
        Assert.StartsWith("2 ", HostRun.Last(output, "enemies"));
    }
}
