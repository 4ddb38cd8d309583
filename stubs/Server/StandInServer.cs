// Stand-in for CIST, the university's timetable server, and for the sign-in of DL, its distance-learning
// server: answers from data.json on 127.0.0.1 (SERVER_URL, by default http://127.0.0.1:5080).
using System.Text.Json;

namespace ServerStandIn;

public record Item(long Id, string Name);
public record Lesson(string ShortName, string FullName);
public record Event(string Lesson, string Type, DateTime Start, DateTime End, long[] Groups, long[] Teachers, long[] Rooms);
public record User(string Login, string Password);
public record Data(Item[] Groups, Item[] Teachers, Item[] Rooms, Lesson[] Lessons, Event[] Events, User[] Users);

public static class StandInServer
{
    public static WebApplication Start(string url)
    {
        var data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")), JsonSerializerOptions.Web);
        var app = WebApplication.Create();
        app.Urls.Add(url);
        app.MapGet("/groups", () => data.Groups);
        app.MapGet("/teachers", () => data.Teachers);
        app.MapGet("/rooms", () => data.Rooms);
        app.MapGet("/events", (string type, long id) => data.Events
            .Where(e => (type switch { "Group" => e.Groups, "Teacher" => e.Teachers, _ => e.Rooms }).Contains(id))
            .Select(e => new { Lesson = data.Lessons.First(lesson => lesson.ShortName == e.Lesson), e.Type, e.Start, e.End }));
        app.MapPost("/login", (User user) => data.Users.Contains(user) ? Results.Ok(new { token = Guid.NewGuid() }) : Results.Unauthorized());
        app.Start();
        return app;
    }

    public static void Main() => Start(Environment.GetEnvironmentVariable("SERVER_URL") ?? "http://127.0.0.1:5080").WaitForShutdown();
}
