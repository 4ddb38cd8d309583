/*
 * Plain data for CIST timetables: an Event carries its Lesson, type, start and end, and LessonInfo
 * pairs one lesson with its events.
 */
namespace ZalvaTra.DAL.Models;

public class Lesson
{
    public string ShortName { get; set; }
    public string FullName { get; set; }
}

public class Event
{
    public Lesson Lesson { get; set; }
    public string Type { get; set; }
    public DateTime Start { get; set; }
    public DateTime End { get; set; }
}

/// <summary>A lesson with its events in one timetable.</summary>
public class LessonInfo
{
    public Lesson Lesson { get; set; }
    public List<Event> Events { get; set; }
}
