using ZalvaTra.UI.ViewModels;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalvaTra.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DesignTimeVisible(false)]
    public partial class MenuPage : ContentPage
    {
        /// <summary>
        /// Builds the menu in code rather than XAML. The bindings carry no Source, so they resolve
        /// against the page's BindingContext, which is expected to be a MenuViewModel. Until it is
        /// set, the buttons have no command and no text.
        /// </summary>
        public MenuPage()
        {
            var changeThemeButton = new Button();
            changeThemeButton.SetBinding(Button.CommandProperty, nameof(MenuViewModel.ChangeThemeCommand));
            // Binds to a nested path, so the text follows changes only if AppThemeName raises
            // change notifications and so does its Localized property.
            changeThemeButton.SetBinding(Button.TextProperty, "AppThemeName.Localized");

            var changeLanguageButton = new Button();
            changeLanguageButton.SetBinding(Button.CommandProperty, nameof(MenuViewModel.ChangeLanguageCommand));
            changeLanguageButton.SetBinding(Button.TextProperty, "AppLanguageName.Localized");

            // This button and the donate button bind only a command, so they show no text unless
            // it is set elsewhere.
            var openSettingsButton = new Button();
            openSettingsButton.SetBinding(Button.CommandProperty, nameof(MenuViewModel.OpenSettingsCommand));

            var openDonatePageButton = new Button();
            openDonatePageButton.SetBinding(Button.CommandProperty, nameof(MenuViewModel.OpenDonatePageCommand));

            var appVersionLabel = new Label();
            appVersionLabel.SetBinding(Label.TextProperty, "AppVersion.Localized");

            // The children stack in the order listed, so this order is the on-screen order of the
            // menu.
            Content = new StackLayout
            {
                Children =
                {
                    changeThemeButton,
                    changeLanguageButton,
                    openSettingsButton,
                    openDonatePageButton,
                    appVersionLabel
                }
            };
        }
    }
}
