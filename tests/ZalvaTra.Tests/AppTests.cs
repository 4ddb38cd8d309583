/*
 * Drives the whole app through Phone, which prints its screen as text and takes numbered inputs,
 * against one local server started once for the class and reached through environment variables.
 * The constructor gives each test its own data directory and console capture. Restart builds a new
 * Phone over that same directory, so a test can check what the app kept. Tap finds an item in the
 * printed screen by its text and sends its number, with optional typed text. Tests run one at a
 * time because they share process-wide state: environment variables, Console output and
 * Application.Current.
 */
using DeviceStandIn;
using ServerStandIn;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalvaTra.Tests;

/// <summary>Each job from the app's start on the device stand-in, against the server stand-in.</summary>
public class AppTests
{
    /// <summary>
    /// Port 0 lets the OS pick a free port, and the bound address is read back from Urls; being
    /// static, the server starts once and every test in the class shares it.
    /// </summary>
    private static readonly string ServerUrl = StandInServer.Start("http://127.0.0.1:0").Urls.First();

    private readonly StringWriter output = new StringWriter();
    private Phone phone;

    public AppTests()
    {
        // Each test gets a new XDG_DATA_HOME, so whatever the app stores under it starts empty;
        // Restart keeps the same one, which is how persistence is checked.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
        // Both services the app calls point at the one local server; a test may repoint CIST_URL
        // partway through, as the unreachable-server test does.
        Environment.SetEnvironmentVariable("CIST_URL", ServerUrl);
        Environment.SetEnvironmentVariable("DLWELVEDOR_URL", ServerUrl);
        // Captured because opened links show up only as "open ..." lines on the console, which the
        // link tests search.
        Console.SetOut(output);
        phone = new Phone();
    }

    private string Screen => phone.Screen();

    /// <summary>Taps, or types into, the first numbered item whose line holds the text.</summary>
    private void Tap(string text, string typed = "")
    {
        var screen = Screen;
        // Only lines starting with "[" are items, and the first one holding the text wins, so text
        // shared by two items picks the upper one. For a line "[3] Theme | Dark", IndexOf(']') is
        // 2 and Substring(1, 1) gives "3".
        var line = screen.Split('\n').FirstOrDefault(item => item.StartsWith("[") && item.Contains(text)) ?? throw new Exception($"No {text} in\n{screen}");
        // A plain tap sends "3 " with a trailing space; typed text follows that space.
        phone.Input(line.Substring(1, line.IndexOf(']') - 1) + " " + typed);
    }

    /// <summary>
    /// The environment is left alone, so the new app start reads whatever the previous one stored.
    /// </summary>
    private void Restart() => phone = new Phone();

    /// <summary>
    /// The list starts empty until UpdateFromCist fetches it, so the update has to come before the
    /// tab and the name can be tapped.
    /// </summary>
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
        // Checked after Restart, so the row must show the stored choice, not the default.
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

    [Fact]
    public void PlusOpensAddingAndTheListShowsWhatWasAdded()
    {
        Assert.Contains("No saved timetables yet", Screen);
        Tap("AddEntity");
        Assert.Contains("== Add timetable", Screen);
        // "back" is a raw input, not a numbered item, so Tap can't be used for it.
        phone.Input("back");
        Add("Groups", "PZ-22-1");
        // The "] " prefix matches only an item line, not a title or other text.
        Assert.Contains("] PZ-22-1", Screen);
    }

    [Fact]
    public void AddingListsWhatCistSentAndKeepsIt()
    {
        Tap("AddEntity");
        Assert.Contains("Nothing is stored yet", Screen);
        Tap("UpdateFromCist");
        Tap("Teachers");
        Assert.Contains("Shevchenko", Screen);
        phone.Input("back");
        Tap("AddEntity");
        // Reopened without UpdateFromCist, so the groups shown must come from what the earlier
        // request stored.
        Assert.Contains("PZ-22-1", Screen);
    }

    [Fact]
    public void SearchFiltersByNameIgnoringCase()
    {
        Tap("AddEntity");
        Tap("UpdateFromCist");
        // The lowercase "ki" must still match the uppercase group name, which checks that case is
        // ignored.
        Tap("search", "ki");
        Assert.Contains("KI-21-2", Screen);
        Assert.DoesNotContain("PZ-22-1", Screen);
        Tap("search", "xyz");
        Assert.Contains("Nothing matches the search", Screen);
    }

    [Fact]
    public void AddingTheSameTimetableTwiceIsRefused()
    {
        Add("Groups", "KI-21-1");
        Add("Groups", "KI-21-1");
        Assert.Contains("This timetable is saved already", Screen);
        Tap("OK");
        phone.Input("back");
        // The timetable list must hold the name on exactly one line after the refused second add.
        Assert.Single(Screen.Split('\n'), line => line.Contains("KI-21-1"));
    }

    [Fact]
    public void TappingARowSelectsItAlone()
    {
        Add("Groups", "KI-21-1");
        Add("Teachers", "Kovalenko O. I.");
        Tap("KI-21-1");
        Tap("Kovalenko");
        Restart();
        // "█" marks a selected row; checking after Restart proves that only the last tap's
        // selection was stored.
        Assert.Contains("█ | Kovalenko", Screen);
        Assert.DoesNotContain("█ | KI-21-1", Screen);
    }

    [Fact]
    public void UpdateStoresTheEventsAndTheTime()
    {
        Add("Groups", "KI-21-1");
        Tap("icon F06B0");
        // "d" is the current culture's short date pattern, the form the row is expected to show.
        Assert.Contains("KI-21-1 | " + DateTime.Now.ToString("d"), Screen);
    }

    [Fact]
    public void UpdateAllUpdatesEveryTimetable()
    {
        Add("Groups", "KI-21-1");
        Add("Rooms", "285");
        Tap("UpdateAll");
        // Two matching lines means both added timetables got today's update date.
        Assert.Equal(2, Screen.Split('\n').Count(line => line.Contains(" | " + DateTime.Now.ToString("d"))));
    }

    [Fact]
    public void UnreachableCistGetsAnAlertAndKeepsWhatWasStored()
    {
        Tap("AddEntity");
        Tap("UpdateFromCist");
        // Changed only after the first update, so a stored list exists when the next request
        // fails; the test relies on the app reading CIST_URL at request time.
        Environment.SetEnvironmentVariable("CIST_URL", "http://127.0.0.1:1");
        Tap("UpdateFromCist");
        Assert.Contains("The server can't be reached", Screen);
        Tap("OK");
        // The list stored by the first update must survive the failed one.
        Assert.Contains("PZ-22-1", Screen);
    }

    [Fact]
    public void LessonInfoCountsHeldEventsOfEachType()
    {
        Add("Groups", "KI-21-1");
        Tap("icon F06B0");
        Tap("icon F0493");
        Tap("OOP");
        Assert.Contains("Object-oriented programming (OOP)", Screen);
        Assert.Contains("Lecture: 2 of 3 held\nLaboratory: 1 of 2 held", Screen);
    }

    [Fact]
    public void MultiselectKeepsWhatTheCheckBoxesChose()
    {
        Add("Groups", "KI-21-1");
        Add("Rooms", "285");
        Tap("icon F0493");
        Tap("Select multiple");
        // Each tap reaches the first line still showing an empty box, so two taps check two
        // different rows; the second Select multiple below ends the mode with that choice kept.
        Tap("[ ]");
        Tap("[ ]");
        Tap("icon F0493");
        Tap("Select multiple");
        Restart();
        // Both rows must still be marked selected after Restart.
        Assert.Equal(2, Screen.Split('\n').Count(line => line.Contains("█")));
    }

    [Fact]
    public void DeleteRemovesTheTimetableAndItsEvents()
    {
        Add("Groups", "KI-21-1");
        Tap("icon F06B0");
        Tap("icon F0493");
        Tap("Delete");
        Assert.Contains("No saved timetables yet", Screen);
        Add("Groups", "KI-21-1");
        Tap("icon F0493");
        // Re-added without an update, so any OOP shown would be an event left behind by the
        // deleted timetable.
        Assert.DoesNotContain("OOP", Screen);
    }

    [Fact]
    public void DlLoginIsKeptUntilLogout()
    {
        Tap("tab ZalvaTra");
        Tap("Other settings");
        // Typed in mixed case; the logged-in line below shows it lowercased, so the email is
        // normalized before it is kept.
        Tap("DL email", "Student@Example.edu");
        Tap("Password", "dl-pass-2026");
        Tap("Login");
        Restart();
        Tap("tab ZalvaTra");
        Tap("Other settings");
        Assert.Contains("Logged in as student@example.edu", Screen);
        Tap("Logout");
        Assert.Contains("DL email", Screen);
    }

    [Fact]
    public void RefusedDlLoginGetsAnAlertAndSavesNothing()
    {
        Tap("tab ZalvaTra");
        Tap("Other settings");
        Tap("DL email", "student@example.edu");
        Tap("Password", "wrong");
        Tap("Login");
        Assert.Contains("Wrong login or password", Screen);
        Restart();
        // Read straight from the settings after Restart: a refused login must leave no stored
        // user.
        Assert.Null(DAL.Settings.SettingsRepository.Settings.DlWelvedorUser);
    }
}
