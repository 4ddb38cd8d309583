/*
 * One row of the saved-timetable list, wrapping a SavedEntity and the ManageEntitiesViewModel that
 * owns the list. Update downloads the entity's events into their own file and saves the new update
 * time through the owner. The settings button groups the stored events by lesson short name. It
 * can open one lesson's statistics, delete the row or switch multiselect mode.
 */
using System.Windows.Input;
using Xamarin.Forms;
using ZalvaTra.DAL.Models;
using ZalvaTra.DAL.Services;
using ZalvaTra.UI.Views;

namespace ZalvaTra.UI.ViewModels;

public class SavedEntityItemViewModel : BaseViewModel
{
    private bool isUpdating;

    public SavedEntityItemViewModel(SavedEntity savedEntity, ManageEntitiesViewModel manageEntitiesViewModel)
    {
        SavedEntity = savedEntity;
        ManageEntitiesViewModel = manageEntitiesViewModel;
    }

    public SavedEntity SavedEntity { get; }

    public ManageEntitiesViewModel ManageEntitiesViewModel { get; }

    public bool IsUpdating { get => isUpdating; set => Set(ref isUpdating, value); }

    public ICommand UpdateClickedCommand => new Command(async () => await Download(UpdateAsync));

    /// <summary>Lessons of the stored events, select multiple, or delete.</summary>
    public ICommand SettingsClickedCommand => new Command(async () =>
    {
        var entity = SavedEntity.Entity;
        // Reads the stored events file, so it offers only lessons from the last update; a
        // timetable never updated offers none.
        var lessons = LocalStorage.Load<List<Event>>(LocalStorage.EventsName(entity)).GroupBy(e => e.Lesson.ShortName).ToList();
        var choice = await Shell.Current.DisplayActionSheet(entity.Name, Translate("Cancel"), Translate("Delete"),
            lessons.Select(lesson => lesson.Key).Append(Translate("SelectMultiple")).ToArray());
        if (choice == Translate("Delete"))
            ManageEntitiesViewModel.Delete(this);
        else if (choice == Translate("SelectMultiple"))
            ManageEntitiesViewModel.ToggleMultiselectMode();
        else if (lessons.FirstOrDefault(lesson => lesson.Key == choice) is { } events)
            await Shell.Current.Navigation.PushAsync(new LessonInfoPage
            {
                BindingContext = new LessonInfoViewModel(new LessonInfo { Lesson = events.First().Lesson, Events = events.ToList() })
            });
    });

    /// <summary>Downloads the timetable's events from CIST and stores them.</summary>
    public async Task UpdateAsync()
    {
        IsUpdating = true;
        try
        {
            var entity = SavedEntity.Entity;
            LocalStorage.Save(LocalStorage.EventsName(entity), await CistClient.GetEventsAsync(entity));
            SavedEntity.LastUpdated = DateTime.Now;
            ManageEntitiesViewModel.Save();
        }
        finally
        {
            // Clears the flag even when the download throws, and the exception still reaches the
            // caller's Download.
            IsUpdating = false;
        }
    }
}
