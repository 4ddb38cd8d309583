/*
 * Builds the menu page in code: a scrolling column of tappable rows bound to MenuViewModel
 * commands or fixed links, each with a translated label and a font-glyph icon.
 */
using ZalvaTra.UI.Helpers;
using ZalvaTra.UI.ViewModels;
using System;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZalvaTra.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        public MenuPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The image and separator styles are added without keys, so they apply implicitly to every
        /// Image and BoxView on the page.
        /// </summary>
        private void InitializeComponent()
        {
            var rowStyle = new Style(typeof(StackLayout));
            rowStyle.Setters.Add(new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal });
            rowStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(20, 10) });
            rowStyle.Setters.Add(new Setter { Property = TouchEffect.NativeAnimationProperty, Value = true });

            var imageStyle = new Style(typeof(Image));
            imageStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            imageStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 10, 0) });

            var separatorStyle = new Style(typeof(BoxView));
            separatorStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 1d });
            separatorStyle.Setters.Add(new Setter { Property = BoxView.ColorProperty, Value = new DynamicResource("AccentColor") });
            separatorStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(25, 5) });

            var resources = new ResourceDictionary();
            resources.Add("Row", rowStyle);
            resources.Add(imageStyle);
            resources.Add(separatorStyle);
            Resources = resources;

            Shell.SetTabBarIsVisible(this, true);
            SetBinding(TitleProperty, Translate("AppName"));

            var menuStackLayout = new StackLayout { Margin = new Thickness(0, 20) };

            // Theme
            var changeThemeLayout = new StackLayout { Style = rowStyle };
            var changeThemeTap = new TapGestureRecognizer();
            changeThemeTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MenuViewModel.ChangeThemeCommand));
            changeThemeLayout.GestureRecognizers.Add(changeThemeTap);
            changeThemeLayout.Children.Add(new Image { Source = CreateIcon("\uDB80\uDCDF") });

            var changeThemeTextLayout = new StackLayout { VerticalOptions = LayoutOptions.Center };
            var changeThemeLabel = new Label();
            changeThemeLabel.SetBinding(Label.TextProperty, Translate("Theme"));
            changeThemeLabel.SetDynamicResource(VisualElement.StyleProperty, "ListItemTextStyle");
            changeThemeTextLayout.Children.Add(changeThemeLabel);
            var changeThemeNameLabel = new Label();
            changeThemeNameLabel.SetBinding(Label.TextProperty, $"{nameof(MenuViewModel.AppThemeName)}.Localized");
            changeThemeNameLabel.FontSize = 13;
            changeThemeNameLabel.SetDynamicResource(VisualElement.StyleProperty, "ListItemDetailTextStyle");
            changeThemeTextLayout.Children.Add(changeThemeNameLabel);
            changeThemeLayout.Children.Add(changeThemeTextLayout);
            menuStackLayout.Children.Add(changeThemeLayout);

            // Language
            var selectLanguageLayout = new StackLayout { Style = rowStyle };
            var selectLanguageTap = new TapGestureRecognizer();
            selectLanguageTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MenuViewModel.ChangeLanguageCommand));
            selectLanguageLayout.GestureRecognizers.Add(selectLanguageTap);
            selectLanguageLayout.Children.Add(new Image { Source = CreateIcon("\uDB81\uDD9F") });

            var selectLanguageTextLayout = new StackLayout();
            var selectLanguageLabel = new Label();
            selectLanguageLabel.SetBinding(Label.TextProperty, Translate("Language"));
            selectLanguageLabel.SetDynamicResource(VisualElement.StyleProperty, "ListItemTextStyle");
            selectLanguageTextLayout.Children.Add(selectLanguageLabel);
            var selectLanguageNameLabel = new Label();
            selectLanguageNameLabel.SetBinding(Label.TextProperty, $"{nameof(MenuViewModel.AppLanguageName)}.Localized");
            selectLanguageNameLabel.FontSize = 13;
            selectLanguageNameLabel.SetDynamicResource(VisualElement.StyleProperty, "ListItemDetailTextStyle");
            selectLanguageTextLayout.Children.Add(selectLanguageNameLabel);
            selectLanguageLayout.Children.Add(selectLanguageTextLayout);
            menuStackLayout.Children.Add(selectLanguageLayout);

            // Other settings
            var otherSettingsLayout = new StackLayout { Style = rowStyle };
            var otherSettingsTap = new TapGestureRecognizer();
            otherSettingsTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MenuViewModel.OpenSettingsCommand));
            otherSettingsLayout.GestureRecognizers.Add(otherSettingsTap);
            otherSettingsLayout.Children.Add(new Image { Source = CreateIcon("\uDB80\uDDD8") });

            var otherSettingsLabel = new Label();
            otherSettingsLabel.SetBinding(Label.TextProperty, Translate("OtherSettings"));
            otherSettingsLabel.SetDynamicResource(VisualElement.StyleProperty, "ListItemTextStyle");
            otherSettingsLayout.Children.Add(otherSettingsLabel);
            menuStackLayout.Children.Add(otherSettingsLayout);

            menuStackLayout.Children.Add(new BoxView());

            // Feedback
            var feedbackLayout = new StackLayout { Style = rowStyle };
            feedbackLayout.GestureRecognizers.Add(new TapGestureRecognizer { Command = CommonCommands.NavigateUriCommand, CommandParameter = "https://chat.example/timetable_group" });
            feedbackLayout.Children.Add(new Image { Source = CreateIcon("\uDB82\uDC61") });

            var feedbackLabel = new Label();
            feedbackLabel.SetBinding(Label.TextProperty, Translate("Feedback"));
            feedbackLabel.VerticalOptions = LayoutOptions.Center;
            feedbackLabel.SetDynamicResource(VisualElement.StyleProperty, "ListItemTextStyle");
            feedbackLayout.Children.Add(feedbackLabel);
            menuStackLayout.Children.Add(feedbackLayout);

            // Rate
            var rateLayout = new StackLayout { Style = rowStyle };
            rateLayout.GestureRecognizers.Add(new TapGestureRecognizer { Command = CommonCommands.NavigateUriCommand, CommandParameter = "https://store.example/apps/details?id=com.example.timetable" });
            rateLayout.Children.Add(new Image { Source = CreateIcon("\uDB81\uDCD2") });

            var rateLabel = new Label();
            rateLabel.SetBinding(Label.TextProperty, Translate("RateTheApp"));
            rateLabel.VerticalOptions = LayoutOptions.Center;
            rateLabel.SetDynamicResource(VisualElement.StyleProperty, "ListItemTextStyle");
            rateLayout.Children.Add(rateLabel);
            menuStackLayout.Children.Add(rateLayout);

            // Donate
            var donateLayout = new StackLayout { Style = rowStyle };
            var donateTap = new TapGestureRecognizer();
            donateTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MenuViewModel.OpenDonatePageCommand));
            donateLayout.GestureRecognizers.Add(donateTap);
            donateLayout.Children.Add(new Image { Source = CreateIcon("\uDB80\uDD14") });

            var donateLabel = new Label();
            donateLabel.SetBinding(Label.TextProperty, Translate("Donate"));
            donateLabel.VerticalOptions = LayoutOptions.Center;
            donateLabel.SetDynamicResource(VisualElement.StyleProperty, "ListItemTextStyle");
            donateLayout.Children.Add(donateLabel);
            menuStackLayout.Children.Add(donateLayout);

            menuStackLayout.Children.Add(new BoxView());

            // Source code
            var sourceCodeLayout = new StackLayout { Style = rowStyle };
            sourceCodeLayout.GestureRecognizers.Add(new TapGestureRecognizer { Command = CommonCommands.NavigateUriCommand, CommandParameter = "https://code.example/timetable" });
            sourceCodeLayout.Children.Add(new Image { Source = CreateIcon("\uDB80\uDD69") });

            var sourceCodeLabel = new Label();
            sourceCodeLabel.SetBinding(Label.TextProperty, Translate("SourceCode"));
            sourceCodeLabel.VerticalOptions = LayoutOptions.Center;
            sourceCodeLabel.SetDynamicResource(VisualElement.StyleProperty, "ListItemTextStyle");
            sourceCodeLayout.Children.Add(sourceCodeLabel);
            menuStackLayout.Children.Add(sourceCodeLayout);

            // Version
            var versionLabel = new Label();
            versionLabel.Margin = new Thickness(0, 12);
            versionLabel.FontSize = 13;
            versionLabel.HorizontalOptions = LayoutOptions.Center;
            versionLabel.TextColor = Color.Gray;
            versionLabel.SetBinding(Label.TextProperty, $"{nameof(MenuViewModel.AppVersion)}.Localized");
            menuStackLayout.Children.Add(versionLabel);

            Content = new ScrollView { Content = menuStackLayout };
        }

        private static FontImageSource CreateIcon(string glyph)
        {
            var icon = new FontImageSource
            {
                FontFamily = (string)Application.Current.Resources["MaterialFontFamily"],
                Glyph = glyph
            };
            // A dynamic resource lets icons recolor when the theme's color resource changes.
            icon.SetDynamicResource(FontImageSource.ColorProperty, "SecondaryTextColor");
            return icon;
        }

        private static BindingBase Translate(string key) =>
            new TranslateExtension { Text = key }.ProvideValue(null);
    }
}
