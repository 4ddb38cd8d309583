/*
 * Backs the list of saved timetables, kept in the SavedEntities file. Each timetable is wrapped in
 * a SavedEntityItemViewModel that points back here. Load, run when the page appears, rebuilds the
 * items from the file, and Save writes their SavedEntity objects back. Update all refreshes the
 * items in turn.
 */
using System.Windows.Input;
using Xamarin.Forms;
using ZalvaTra.DAL.Models;
using ZalvaTra.DAL.Services;
using ZalvaTra.UI.Views;

namespace ZalvaTra.UI.ViewModels;

public class ManageEntitiesViewModel : BaseViewModel
{
    /// <summary>
    /// File name shared with AddEntityViewModel, which appends new timetables to the same file.
    /// </summary>
    public const string SavedEntitiesName = "SavedEntities";

    private List<SavedEntityItemViewModel> entities;
    private bool isMultiselectMode;
    private bool isProgressLayoutVisible;

    public List<SavedEntityItemViewModel> Entities { get => entities; set => Set(ref entities, value); }

    public bool IsMultiselectMode { get => isMultiselectMode; set => Set(ref isMultiselectMode, value); }

    public bool IsProgressLayoutVisible { get => isProgressLayoutVisible; set => Set(ref isProgressLayoutVisible, value); }

    public ICommand PageAppearingCommand => new Command(Load);

    public ICommand AddEntityCommand => new Command(() => Shell.Current.Navigation.PushAsync(new AddTimetablePage()));

    /// <summary>
    /// Makes the tapped timetable the one selected, or toggles it in multiselect mode; the
    /// ItemSelected with null that clearing the selection raises is ignored.
    /// </summary>
    public ICommand EntitySelectedCommand => new Command<SelectedItemChangedEventArgs>(args =>
    {
        if (!(args.SelectedItem is SavedEntityItemViewModel selected))
            return;
        if (IsMultiselectMode)
        {
            selected.SavedEntity.IsSelected = !selected.SavedEntity.IsSelected;
            return;
        }
        // Exactly one item ends up selected, and the choice is saved at once.
        Entities.ForEach(item => item.SavedEntity.IsSelected = item == selected);
        Save();
    });

    public ICommand UpdateAllCommand => new Command(async () =>
    {
        IsProgressLayoutVisible = true;
        await Download(async () =>
        {
            // The first connection error ends the loop; items after it keep their old events.
            foreach (var item in Entities)
                await item.UpdateAsync();
        });
        IsProgressLayoutVisible = false;
    });

    public void Load() =>
        Entities = LocalStorage.Load<List<SavedEntity>>(SavedEntitiesName).Select(saved => new SavedEntityItemViewModel(saved, this)).ToList();

    public void Save() => LocalStorage.Save(SavedEntitiesName, Entities.Select(item => item.SavedEntity));

    /// <summary>Leaving multiselect mode saves what the check boxes chose.</summary>
    public void ToggleMultiselectMode()
    {
        IsMultiselectMode = !IsMultiselectMode;
        if (!IsMultiselectMode)
            Save();
    }

    public void Delete(SavedEntityItemViewModel item)
    {
        Entities.Remove(item);
        Save();
        LocalStorage.Delete(LocalStorage.EventsName(item.SavedEntity.Entity));
        // Rebuilds the items from the file just written, so the list shown matches what is stored.
        Load();
    }
}
