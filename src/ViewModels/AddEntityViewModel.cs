/*
 * One search tab of groups, teachers or rooms. Load reads the list saved under the type's name,
 * and Search fills Entities with those whose name contains the query, ignoring case. Selecting an
 * entity appends it to the SavedEntities file unless one with the same type and Id is there, then
 * leaves the page.
 */
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using ZalvaTra.DAL.Models;
using ZalvaTra.DAL.Services;

namespace ZalvaTra.UI.ViewModels;

/// <summary>One tab of AddTimetablePage: the stored groups, teachers or rooms.</summary>
public class AddEntityViewModel : BaseViewModel
{
    /// <summary>
    /// Starts empty so Search works before the first Load, and is replaced by the stored list on
    /// each Load.
    /// </summary>
    private List<Entity> stored = new List<Entity>();
    private List<Entity> entities;
    private Entity selectedEntity;
    private bool isProgressLayoutVisible;
    private string lastSearchQuery;

    public AddEntityViewModel(EntityType type)
    {
        Type = type;
        // The key is the plural type name, such as "Groups"; LocalizedString re-evaluates it when
        // the language changes.
        Title = new LocalizedString(() => Translate(type + "s"));
    }

    public EntityType Type { get; }

    public LocalizedString Title { get; }

    public List<Entity> Entities { get => entities; set => Set(ref entities, value); }

    public bool IsProgressLayoutVisible { get => isProgressLayoutVisible; set => Set(ref isProgressLayoutVisible, value); }

    public string LastSearchQuery { get => lastSearchQuery; set => Set(ref lastSearchQuery, value); }

    /// <summary>A tapped entity is saved as a timetable, unless it is saved already.</summary>
    public Entity SelectedEntity
    {
        get => selectedEntity;
        set
        {
            Set(ref selectedEntity, value);
            if (value != null)
                Add(value);
        }
    }

    public void Load(string searchQuery)
    {
        stored = LocalStorage.Load<List<Entity>>(Type.ToString());
        Search(searchQuery);
    }

    public void Search(string query)
    {
        LastSearchQuery = query;
        // A null query counts as empty and matches every entity; "ma" matches both "Math" and
        // "MA-21".
        Entities = stored.Where(entity => entity.Name.IndexOf(query ?? "", StringComparison.OrdinalIgnoreCase) >= 0).ToList();
    }

    private async void Add(Entity entity)
    {
        var saved = LocalStorage.Load<List<SavedEntity>>(ManageEntitiesViewModel.SavedEntitiesName);
        // Type and Id together identify a timetable; the name is not compared.
        if (saved.Any(s => s.Entity.Type == entity.Type && s.Entity.Id == entity.Id))
        {
            await Alert("AlreadySaved");
            return;
        }
        saved.Add(new SavedEntity { Entity = entity });
        LocalStorage.Save(ManageEntitiesViewModel.SavedEntitiesName, saved);
        await Shell.Current.Navigation.PopAsync();
    }
}
