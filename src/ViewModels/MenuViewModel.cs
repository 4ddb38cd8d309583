/*
 * Backs the menu: theme and language pickers, the app version, the DlWelvedor sign-in page and the
 * donate link. Each picker offers translated names in an action sheet and maps the chosen text
 * back to its key. It then applies the choice at once and saves it in settings. An answer that
 * matches no name changes nothing.
 */
using System.Globalization;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using ZalvaTra.DAL.Settings;
using ZalvaTra.UI.Helpers;
using ZalvaTra.UI.Views.Info;

namespace ZalvaTra.UI.ViewModels;

public class MenuViewModel : BaseViewModel
{
    private const string DonateUri = "https://donate.example/timetable";

    /// <summary>Indexed by OSAppTheme.</summary>
    private static readonly string[] ThemeKeys = { "SystemTheme", "LightTheme", "DarkTheme" };

    /// <summary>
    /// Maps culture names to the translation keys of their display names.
    /// </summary>
    private static readonly Dictionary<string, string> LanguageKeys = new() { ["en"] = "English", ["uk"] = "Ukrainian" };

    public LocalizedString AppThemeName { get; } =
        new LocalizedString(() => Translate(ThemeKeys[(int)Application.Current.UserAppTheme]));

    public LocalizedString AppLanguageName { get; } =
        new LocalizedString(() => Translate(LanguageKeys[LocalizationResourceManager.Current.CurrentCulture.Name]));

    public LocalizedString AppVersion { get; } =
        new LocalizedString(() => string.Format(Translate("Version"), typeof(App).Assembly.GetName().Version.ToString(3)));

    public ICommand ChangeThemeCommand => new Command(async () =>
    {
        var choice = await Shell.Current.DisplayActionSheet(Translate("Theme"), Translate("Cancel"), null, ThemeKeys.Select(Translate).ToArray());
        // The index of the chosen name is the OSAppTheme value, so "DarkTheme" gives 2.
        var theme = Array.FindIndex(ThemeKeys, key => Translate(key) == choice);
        if (theme < 0)
            return;
        App.ApplyTheme((OSAppTheme)theme);
        SettingsRepository.Settings.AppTheme = theme;
        SettingsRepository.Save();
        // AppThemeName is computed, so it is raised by hand. The language needs no such call,
        // because LocalizedString follows the culture.
        OnPropertyChanged(nameof(AppThemeName));
    });

    public ICommand ChangeLanguageCommand => new Command(async () =>
    {
        var choice = await Shell.Current.DisplayActionSheet(Translate("Language"), Translate("Cancel"), null, LanguageKeys.Values.Select(Translate).ToArray());
        // With no match, FirstOrDefault gives the default pair, whose Key is null.
        var language = LanguageKeys.FirstOrDefault(pair => Translate(pair.Value) == choice).Key;
        if (language == null)
            return;
        LocalizationResourceManager.Current.CurrentCulture = new CultureInfo(language);
        SettingsRepository.Settings.AppLanguage = language;
        SettingsRepository.Save();
    });

    public ICommand OpenSettingsCommand => new Command(() => Shell.Current.Navigation.PushAsync(new DlWelvedorLogin()));

    public ICommand OpenDonatePageCommand => new Command(() => CommonCommands.NavigateUriCommand.Execute(DonateUri));
}
