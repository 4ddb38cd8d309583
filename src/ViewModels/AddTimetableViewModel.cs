/*
 * Backs the page that adds a timetable. It has one AddEntityViewModel tab per entity type, and the
 * tabs share a single search query. Typing filters every tab, and showing the page reloads each
 * tab's stored list. Update downloads all three lists from CIST, saves each under its type name
 * and reloads the tabs.
 */
using System.Windows.Input;
using Xamarin.Forms;
using ZalvaTra.DAL.Models;
using ZalvaTra.DAL.Services;

namespace ZalvaTra.UI.ViewModels;

public class AddTimetableViewModel : BaseViewModel
{
    private string searchQuery;

    public AddEntityViewModel AddGroupPageViewModel { get; } = new AddEntityViewModel(EntityType.Group);

    public AddEntityViewModel AddTeacherPageViewModel { get; } = new AddEntityViewModel(EntityType.Teacher);

    public AddEntityViewModel AddRoomPageViewModel { get; } = new AddEntityViewModel(EntityType.Room);

    private AddEntityViewModel[] Tabs => new[] { AddGroupPageViewModel, AddTeacherPageViewModel, AddRoomPageViewModel };

    public string SearchQuery
    {
        get => searchQuery;
        set
        {
            Set(ref searchQuery, value);
            foreach (var tab in Tabs)
                tab.Search(value);
        }
    }

    public ICommand PageAppearingCommand => new Command(() =>
    {
        foreach (var tab in Tabs)
            tab.Load(SearchQuery);
    });

    /// <summary>Downloads the lists of groups, teachers and rooms from CIST.</summary>
    public ICommand UpdateCommand => new Command(async () =>
    {
        foreach (var tab in Tabs)
            tab.IsProgressLayoutVisible = true;
        await Download(async () =>
        {
            // Lists download one after another. A connection error stops the rest, and lists saved
            // before it stay.
            foreach (var tab in Tabs)
                LocalStorage.Save(tab.Type.ToString(), await CistClient.GetEntitiesAsync(tab.Type));
        });
        foreach (var tab in Tabs)
        {
            tab.IsProgressLayoutVisible = false;
            tab.Load(SearchQuery);
        }
    });
}
