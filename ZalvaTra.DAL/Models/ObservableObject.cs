/*
 * Base for bindable models. Set stores the value into the caller's field and then raises
 * PropertyChanged with the calling property's name, whether or not the value changed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZalvaTra.DAL.Models;

public class ObservableObject : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
        field = value;
        OnPropertyChanged(propertyName);
    }
}
