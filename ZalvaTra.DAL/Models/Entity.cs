namespace ZalvaTra.DAL.Models;

public enum EntityType { Group, Teacher, Room }

/// <summary>A group, teacher or room as CIST lists it.</summary>
public class Entity
{
    public EntityType Type { get; set; }
    public long Id { get; set; }
    public string Name { get; set; }
}

/// <summary>A saved timetable.</summary>
public class SavedEntity : ObservableObject
{
    private bool isSelected;
    private DateTime? lastUpdated;

    public Entity Entity { get; set; }
    public bool IsSelected { get => isSelected; set => Set(ref isSelected, value); }
    public DateTime? LastUpdated { get => lastUpdated; set => Set(ref lastUpdated, value); }
}
