using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using ZalvaTra.DAL.Models;

namespace ZalvaTra.UI.ViewModels;

public class BaseViewModel : ObservableObject
{
    protected static string Translate(string key) => LocalizationResourceManager.Current[key];

    protected static Task Alert(string key) =>
        Shell.Current.DisplayAlert(Translate("AppName"), Translate(key), Translate("Ok"));

    /// <summary>Runs a download; when its server can't be reached, says so and leaves what was stored.</summary>
    protected static async Task Download(Func<Task> download)
    {
        try
        {
            await download();
        }
        catch (HttpRequestException)
        {
            await Alert("ConnectionError");
        }
    }
}
