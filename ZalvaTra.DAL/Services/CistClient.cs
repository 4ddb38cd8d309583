/*
 * Fetches CIST timetable data as JSON through one shared HttpClient, and GetAsync joins the base
 * address and a path and deserializes the reply. Entity lists are tagged with the type that was
 * requested, because events are later asked for by that type and Id.
 */
using Newtonsoft.Json;
using ZalvaTra.DAL.Models;

namespace ZalvaTra.DAL.Services;

/// <summary>Client of CIST, the university's timetable server.</summary>
public static class CistClient
{
    private static readonly HttpClient Http = new HttpClient();

    private static string Url => Environment.GetEnvironmentVariable("CIST_URL") ?? "https://cist.example/api";

    private static async Task<T> GetAsync<T>(string path) =>
        JsonConvert.DeserializeObject<T>(await Http.GetStringAsync($"{Url}/{path}"));

    public static async Task<List<Entity>> GetEntitiesAsync(EntityType type)
    {
        // EntityType.Teacher, for example, asks for the path "teachers".
        var entities = await GetAsync<List<Entity>>(type.ToString().ToLowerInvariant() + "s");
        entities.ForEach(entity => entity.Type = type);
        return entities;
    }

    public static Task<List<Event>> GetEventsAsync(Entity entity) =>
        GetAsync<List<Event>>($"events?type={entity.Type}&id={entity.Id}");
}
