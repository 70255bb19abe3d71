/*
 * Builds an Edge profile and a Firefox profile under the test's app-data folders, runs
 * PrivacyScanner, and checks how each browser file is classed, sized and preselected.
 */
using Renritix.PcCare.Core.Models;
using Renritix.PcCare.Core.Privacy;
using static Renritix.PcCare.Core.Tests.TestEnvironment;

namespace Renritix.PcCare.Core.Tests;

public class PrivacyTests
{
    [Fact]
    public async Task PrivacyScanClassifiesBrowserData()
    {
        string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        string roaming = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        string profile = Path.Combine(local, "Microsoft", "Edge", "User Data", "Profile 1");
        // The two cache files add up to the 3072 bytes expected for the Cache target.
        WriteFile(Path.Combine(profile, "Cache", "data_0"), 2048);
        WriteFile(Path.Combine(profile, "Cache", "data_1"), 1024);
        WriteFile(Path.Combine(profile, "Network", "Cookies"), 300);
        WriteFile(Path.Combine(profile, "History"), 900);
        // Login Data yields no target. The Crashpad History below is not taken as a profile
        // either, since ToDictionary would throw on a second History kind.
        WriteFile(Path.Combine(profile, "Login Data"), 500);
        WriteFile(Path.Combine(local, "Microsoft", "Edge", "User Data", "Crashpad", "History"), 10);
        WriteFile(Path.Combine(roaming, "Mozilla", "Firefox", "Profiles", "x1.default", "places.sqlite"), 700);

        var targets = await new PrivacyScanner().ScanAsync();

        var edge = targets.Where(t => t.Browser == "Edge").ToDictionary(t => t.Kind);
        Assert.Equal(["Cache", "Cookies", "History", "Downloads history"], edge.Keys);
        Assert.Equal((SafetyClass.Safe, true, 3072L), (edge["Cache"].Safety, edge["Cache"].Selected, edge["Cache"].SizeBytes));
        Assert.Equal((SafetyClass.Caution, false), (edge["Cookies"].Safety, edge["Cookies"].Selected));
        // History and Downloads history read the same file but remain separate targets with their
        // own Ids.
        Assert.Equal(edge["History"].Path, edge["Downloads history"].Path);
        Assert.NotEqual(edge["History"].Id, edge["Downloads history"].Id);

        var firefox = Assert.Single(targets, t => t.Browser == "Firefox");
        // Firefox history is DoNotTouch, so it is neither preselected nor selectable.
        Assert.Equal((SafetyClass.DoNotTouch, false, false), (firefox.Safety, firefox.Selected, firefox.CanSelect));
    }
}
