/*
 * Holds the app settings in memory and persists them to the "Settings" JSON file through
 * LocalStorage. Load must run before Settings is read, since Settings stays null until then. Save
 * writes the whole object back at once.
 */
using ZalvaTra.DAL.Models;
using ZalvaTra.DAL.Services;

namespace ZalvaTra.DAL.Settings;

public class DlWelvedorUser
{
    public string Login { get; set; }
    public string Token { get; set; }
}

public class AppSettings : ObservableObject
{
    private DlWelvedorUser dlWelvedorUser;

    /// <summary>Xamarin.Forms' OSAppTheme as a number; 0 follows the system.</summary>
    public int AppTheme { get; set; }
    public string AppLanguage { get; set; } = "en";
    public DlWelvedorUser DlWelvedorUser { get => dlWelvedorUser; set => Set(ref dlWelvedorUser, value); }
}

public static class SettingsRepository
{
    public static AppSettings Settings { get; private set; }

    public static void Load() => Settings = LocalStorage.Load<AppSettings>(nameof(Settings));

    public static void Save() => LocalStorage.Save(nameof(Settings), Settings);
}
