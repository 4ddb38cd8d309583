/*
 * Signs the user in to DlWelvedor and out again, keeping the login and token in the saved
 * settings. The login runs inside Download, so an unreachable server shows the connection alert. A
 * null token shows the wrong-login alert and stores nothing.
 */
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using ZalvaTra.DAL.Services;
using ZalvaTra.DAL.Settings;

namespace ZalvaTra.UI.ViewModels;

public class DlWelvedorLoginViewModel : BaseViewModel
{
    private string login;

    public string Login { get => login; set => Set(ref login, value); }

    public string Password { get; set; }

    public LocalizedString LoggedInAs { get; } =
        new LocalizedString(() => string.Format(Translate("LoggedInAs"), SettingsRepository.Settings.DlWelvedorUser?.Login));

    public ICommand LoginCommand => new Command(async () => await Download(async () =>
    {
        var token = await DlWelvedorClient.LoginAsync(Login, Password);
        if (token == null)
        {
            await Alert("WrongLoginOrPassword");
            return;
        }
        SettingsRepository.Settings.DlWelvedorUser = new DlWelvedorUser { Login = Login, Token = token };
        SettingsRepository.Save();
        // LoggedInAs is computed from the settings, so its change is raised by hand.
        OnPropertyChanged(nameof(LoggedInAs));
    }));

    public ICommand LogoutCommand => new Command(() =>
    {
        SettingsRepository.Settings.DlWelvedorUser = null;
        SettingsRepository.Save();
    });
}
