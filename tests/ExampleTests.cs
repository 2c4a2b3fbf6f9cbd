/*
 * Runs the sample session script against the started game and checks chosen output lines: the
 * opening panels, the ship's reported position at frame 180, three shoot sounds, and the inventory
 * dialogue listed on the sixth line but gone by the ninth.
 */
using System.IO;
using System.Linq;
using Xunit;

public class ExampleTests : EngineTest
{
    [Fact]
    public void SampleSessionShowsTheStartVideoFlyingAndShooting()
    {
        TopdownGame.Start();
        var output = new StringWriter();
        Program.Run(File.OpenText("../../../../examples/Topdown/session.txt"), output);
        var lines = output.ToString().Split('\n').Where(l => l.Length > 0).ToArray();

        Assert.Contains("open [UIBasicHUDPanel, UITopdownLivesPanel] ", lines[0]);
        Assert.StartsWith("frame 180 | ship (3.", lines[1]);
        Assert.Contains("audio: Shoot, audio: Shoot, audio: Shoot]", lines[3]);
        Assert.Contains("UITopdownInventoryDialogue]", lines[5]);
        Assert.DoesNotContain("UITopdownInventoryDialogue", lines[8]);
    }
}
