/*
 * Plays whole sessions through HostRun: each script of drags, taps, frame counts and "show"
 * snapshots runs with a second string argument that the tests vary per case, and the returned text
 * is searched for labelled lines. Nearly every test starts from HostRun.FreshPlayer. Two tests
 * then make a second Play call without StartGame, so the second session starts from whatever the
 * first one left behind. Enemies turns an "enemies" line into coordinates for the movement checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The play, through the scene the host builds. The random numbers are fixed, so the red balls
/// start in the same places each run.
/// </summary>
public class PlayTests
{

    /// <summary>
    /// Collects each "(x, y)" pair in the line, in order, as a two-element array; the invariant
    /// culture keeps the dot as the decimal separator whatever the machine's locale.
    /// </summary>
    static List<float[]> Enemies(string line)
    {
        List<float[]> list = new List<float[]>();
        foreach (Match m in Regex.Matches(line, @"\((-?[\d.]+), (-?[\d.]+)\)"))
        {
            list.Add(new[] { float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) });
        }
        return list;
    }

    [Fact]
    public void Aiming_shows_the_guide_only_for_a_drag_inside_the_play_band()
    {
        HostRun.FreshPlayer();

        // The drag starts at y 100, outside the band, so no guide appears, the slicer keeps
        // waiting and the score stays 0; the second run starts at 700 and holds, so the guide is
        // shown without firing.
        string outside = HostRun.Play(HostRun.StartGame + "; drag 540 100 900 1300; frames 100; show", "2");
        Assert.Equal("hidden, guide triangle hidden", HostRun.Last(outside, "guide line"));
        Assert.StartsWith("waiting", HostRun.Last(outside, "slicer"));
        Assert.Equal("0", HostRun.Last(outside, "score"));

        string held = HostRun.Play(HostRun.StartGame + "; drag 540 700 900 1300 hold; frames 10; show", "2");
        Assert.Equal("shown to (3.02, 1.98), guide triangle shown", HostRun.Last(held, "guide line"));
        Assert.StartsWith("waiting", HostRun.Last(held, "slicer"));
    }

    [Fact]
    public void Red_balls_taken_in_the_cut_pay_for_special_slices()
    {
        HostRun.FreshPlayer();

        string output = HostRun.Play(HostRun.StartGame + "; drag 540 700 900 1300; frames 300; show", "5");

        // One slice, one red ball absorbed, and the special slice that it paid for.
        Assert.Equal("3", HostRun.Last(output, "score"));
        // Two Success sounds, one for each slice named above.
        Assert.Equal(2, Regex.Matches(output, @"\[Sound\] Success").Count);
        Assert.Equal("2", HostRun.Last(output, "turn"));
    }

    [Fact]
    public void Red_balls_move_at_their_speed_and_stay_inside_the_field()
    {
        HostRun.FreshPlayer();

        // Four snapshots: at the start, after 12 frames, and after two further 600-frame spans;
        // only lines starting "enemies 1 " (one red ball) are kept, so all four must still be in
        // the first turn.
        string output = HostRun.Play(HostRun.StartGame + "; show; frames 12; show; frames 600; show; frames 600; show", "2");
        List<string> lines = new List<string>();
        foreach (string line in output.Split('\n')) if (line.StartsWith("enemies 1 ")) lines.Add(line);
        Assert.Equal(4, lines.Count);

        // 1.2 a second: ten physics steps of 0.02 s move a red ball 0.24.
        float[] a = Enemies(lines[0])[0], b = Enemies(lines[1])[0];
        // Straight-line distance between the first two snapshots; the 0.2 to 0.28 window leaves
        // 0.04 either side of the expected 0.24.
        float moved = (float)Math.Sqrt((a[0] - b[0]) * (a[0] - b[0]) + (a[1] - b[1]) * (a[1] - b[1]));
        Assert.InRange(moved, 0.2f, 0.28f);

        foreach (string line in lines)
        {
            float[] p = Enemies(line)[0];
            // |x| + |y| < 5 is the inside of the diamond whose corners lie 5 from the origin, so a
            // ball on or past an edge fails, with the line as the message.
            Assert.True(Math.Abs(p[0]) + Math.Abs(p[1]) < 5f, line);
        }
    }

    [Fact]
    public void Touching_a_red_ball_ends_the_run_and_a_tap_starts_the_next()
    {
        HostRun.FreshPlayer();

        // After 95 frames the pieces are still fading; 100 more frames let them go, and the tap
        // restarts play.
        string output = HostRun.Play(HostRun.StartGame + "; drag 540 700 300 1300; frames 95; show; frames 100; show; tap 500 500; frames 30; show", "3");

        Assert.Contains("[Sound] GameOver", output);
        // Needs a nonzero piece count and a grey level from 0.1 up to 0.99, that is, a partly
        // greyed camera.
        Assert.Matches(@"pieces [1-9]\d*, camera grey 0\.[1-9]", output);
        Assert.Contains("state GAMEOVER", output);
        // Within a second the pieces have faded and gone back to the pool.
        Assert.Contains("pieces 0, camera grey 1.00", output);
        Assert.Contains("slicer broken", output);
        Assert.Contains("[PlayGames] score 0 to YOUR_LEADERBOARD_ID", output);

        // After the tap, state, turn and score are back at their opening values.
        Assert.Equal("INGAME", HostRun.Last(output, "state"));
        Assert.Equal("1", HostRun.Last(output, "turn"));
        Assert.Equal("0", HostRun.Last(output, "score"));
        Assert.StartsWith("0, camera grey 0.00", HostRun.Last(output, "pieces"));
    }

    [Fact]
    public void The_best_score_and_the_tutorial_flag_are_kept_across_starts()
    {
        HostRun.FreshPlayer();

        // The first drag slices and the second, from the screen centre, ends the run with best 1;
        // the next session begins on TOP, not TUTORIAL, and still reports best 1.
        string run = HostRun.Play(HostRun.StartGame + "; drag 540 700 900 1300; frames 300; drag 540 960 100 900; frames 200; show", "11");
        Assert.Equal("GAMEOVER", HostRun.Last(run, "state"));
        Assert.Equal("1", HostRun.Last(run, "best"));

        string next = HostRun.Play("frames 5; show", "11");
        Assert.Equal("TOP", HostRun.Last(next, "state"));
        Assert.Equal("1", HostRun.Last(next, "best"));
    }

    [Fact]
    public void A_run_left_after_a_shot_continues_and_fires_the_pending_shot()
    {
        HostRun.FreshPlayer();

        // No frames follow the second drag, so the last snapshot catches the slicer still moving.
        string left = HostRun.Play(HostRun.StartGame + "; drag 540 700 900 1300; frames 300; drag 540 960 100 900; show", "2");
        Assert.StartsWith("moving", HostRun.Last(left, "slicer"));

        string continued = HostRun.Play("show; frames 300; show", "2");
        string[] lines = continued.Split('\n');
        Assert.Contains("state INGAME", continued);
        // Substring(8) drops "corners " and "enemies ", both eight characters, so the first
        // snapshot of the new session must match the field left behind.
        Assert.Equal(HostRun.Last(left, "corners"), Array.Find(lines, l => l.StartsWith("corners ")).Substring(8));
        Assert.Equal(HostRun.Last(left, "enemies"), Array.Find(lines, l => l.StartsWith("enemies ")).Substring(8));
        Assert.Equal("score 1", Array.Find(lines, l => l.StartsWith("score ")));

        Assert.Equal("3", HostRun.Last(continued, "turn"));
        Assert.True(int.Parse(HostRun.Last(continued, "score")) > 1);
    }
}
