/*
 * Keeps app data as one JSON file per name in a ZalvaTra folder under the local application data
 * folder. Load gives new T() when the file is missing. Save creates the folder first and replaces
 * the whole file. Each timetable's events get a file of their own.
 */
using Newtonsoft.Json;
using ZalvaTra.DAL.Models;

namespace ZalvaTra.DAL.Services;

/// <summary>JSON files in the app's data folder.</summary>
public static class LocalStorage
{
    private static string FilePath(string name) =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ZalvaTra", name + ".json");

    public static T Load<T>(string name) where T : new()
    {
        var path = FilePath(name);
        return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : new T();
    }

    public static void Save(string name, object value)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath(name)));
        File.WriteAllText(FilePath(name), JsonConvert.SerializeObject(value));
    }

    public static void Delete(string name) => File.Delete(FilePath(name));

    /// <summary>
    /// A group with Id 42 gives "EventsGroup42".
    /// </summary>
    public static string EventsName(Entity entity) => $"Events{entity.Type}{entity.Id}";
}
