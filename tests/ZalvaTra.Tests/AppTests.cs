using DeviceStandIn;
using ServerStandIn;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalvaTra.Tests;

/// <summary>Each job from the app's start on the device stand-in, against the server stand-in.</summary>
public class AppTests
{
    private static readonly string ServerUrl = StandInServer.Start("http://127.0.0.1:0").Urls.First();

    private readonly StringWriter output = new StringWriter();
    private Phone phone;

    public AppTests()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
        Environment.SetEnvironmentVariable("CIST_URL", ServerUrl);
        Environment.SetEnvironmentVariable("DLWELVEDOR_URL", ServerUrl);
        Console.SetOut(output);
        phone = new Phone();
    }

    private string Screen => phone.Screen();

    /// <summary>Taps, or types into, the first numbered item whose line holds the text.</summary>
    private void Tap(string text, string typed = "")
    {
        var line = Screen.Split('\n').First(line => line.StartsWith("[") && line.Contains(text));
        phone.Input(line.Substring(1, line.IndexOf(']') - 1) + " " + typed);
    }

    private void Restart() => phone = new Phone();

    private void Add(string tab, string name)
    {
        Tap("AddEntity");
        Tap("UpdateFromCist");
        Tap(tab);
        Tap(name);
    }

    [Fact]
    public void ThemeIsAppliedAndKeptAfterRestart()
    {
        Tap("tab ZalvaTra");
        Tap("Theme");
        Tap("Dark");
        Assert.Equal(Application.Current.Resources["DarkAccentColor"], Application.Current.Resources["AccentColor"]);
        Restart();
        Tap("tab ZalvaTra");
        Assert.Contains("Theme | Dark", Screen);
        Assert.Equal(OSAppTheme.Dark, Application.Current.UserAppTheme);
    }

    [Fact]
    public void LanguageChangesEveryTextAndIsKeptAfterRestart()
    {
        Tap("tab ZalvaTra");
        Tap("Language");
        Tap("Ukrainian");
        Assert.Contains("Мова | Українська", Screen);
        Assert.Contains("tab Збережені розклади", Screen);
        Restart();
        Assert.Contains("== Збережені розклади", Screen);
    }

    [Fact]
    public void OtherSettingsOpensDlIntegration()
    {
        Tap("tab ZalvaTra");
        Tap("Other settings");
        Assert.Contains("== DL integration", Screen);
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        Tap("tab ZalvaTra");
        Tap("Feedback");
        Tap("Rate the app");
        Tap("Source code");
        Assert.Contains("open https://chat.example/timetable_group", output.ToString());
        Assert.Contains("open https://store.example/apps/details?id=com.example.timetable", output.ToString());
        Assert.Contains("open https://code.example/timetable", output.ToString());
    }

    [Fact]
    public void DonateOpensTheDonationPage()
    {
        Tap("tab ZalvaTra");
        Tap("Donate");
        Assert.Contains("open https://donate.example/", output.ToString());
    }

    [Fact]
    public void MenuShowsTheAppVersion()
    {
        Tap("tab ZalvaTra");
        Assert.Contains("Version 1.0.0", Screen);
    }
}
