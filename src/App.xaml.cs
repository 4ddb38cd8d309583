/*
 * Starts the app. It loads the saved settings first, because the translation culture and the theme
 * are read from them. It then builds a Shell whose tab bar holds a ManageEntitiesPage and a
 * MenuPage bound to a new MenuViewModel.
 */
using System.Globalization;
using System.Resources;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using ZalvaTra.DAL.Settings;
using ZalvaTra.UI.ViewModels;
using ZalvaTra.UI.Views;

namespace ZalvaTra.UI;

public partial class App : Application
{
    public App()
    {
        InitializeComponent();
        SettingsRepository.Load();
        LocalizationResourceManager.Current.Init(
            new ResourceManager("ZalvaTra.Resources.AppResources", typeof(App).Assembly),
            new CultureInfo(SettingsRepository.Settings.AppLanguage));
        ApplyTheme((OSAppTheme)SettingsRepository.Settings.AppTheme);

        MainPage = new Shell
        {
            Items = { new TabBar { Items = { new ManageEntitiesPage(), new MenuPage { BindingContext = new MenuViewModel() } } } }
        };
    }

    /// <summary>Sets the theme and puts its colours under the keys that the pages use.</summary>
    public static void ApplyTheme(OSAppTheme theme)
    {
        Current.UserAppTheme = theme;
        // Read after UserAppTheme is set, so choosing Unspecified (0) resolves to the system's
        // Light or Dark.
        var themeName = Current.RequestedTheme.ToString();
        // ToList takes a snapshot of the keys, because the loop adds keys to the same dictionary.
        // With Dark, for example, "DarkBackground" is copied to "Background".
        foreach (var key in Current.Resources.Keys.Where(key => key.StartsWith(themeName)).ToList())
            Current.Resources[key.Substring(themeName.Length)] = Current.Resources[key];
    }
}
