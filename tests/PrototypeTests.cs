using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Drives the "prototype" scene with keys: Space shoots and S stops the slicer, and the two head
/// positions taken 30 frames apart must match while timeScale reads 0.00. After W and 200 frames,
/// the corners must match those of three cuts and the slicer must wait at the left corner.
/// </summary>
public class PrototypeTests
{
    [Fact]
    public void Space_shoots_and_the_special_moves_chain_until_the_balls_are_spent_and_S_stops_the_slicer()
    {
        string output = HostRun.Run("key Space; frames 3; key S; show; frames 30; show; key W; frames 200; show; key Q", "prototype");

        MatchCollection heads = Regex.Matches(output, @"slicer moving at \(0\.00, -5\.00\), head (\(.*\)), speed");
        Assert.Equal(2, heads.Count);
        Assert.Equal(heads[0].Groups[1].Value, heads[1].Groups[1].Value);
        Assert.Contains("timeScale 0.00", output);

        // Three balls: the shot and two special moves, each cutting one corner off.
        Assert.Equal("right (2.11, 2.89) top (-3.66, 1.34) left (-4.23, -0.77) bottom (0.00, -5.00)", HostRun.Last(output, "corners"));
        Assert.StartsWith("waiting at (-4.23, -0.77)", HostRun.Last(output, "slicer"));
        Assert.Contains("[Warning] TimeScale : 0.9", output);
    }
}
