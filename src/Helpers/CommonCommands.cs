using System.Windows.Input;
using Xamarin.Forms;

namespace ZalvaTra.UI.Helpers;

public static class CommonCommands
{
    /// <summary>Opens the address given as the parameter in the browser.</summary>
    public static ICommand NavigateUriCommand { get; } = new Command<string>(uri => Device.OpenUri(new Uri(uri)));
}
