/*
 * Logs in to the DL server by posting the login and password as JSON to its /login endpoint and
 * returning the token read from the reply. The base address comes from DLWELVEDOR_URL when that
 * variable is set.
 */
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace ZalvaTra.DAL.Services;

/// <summary>Client of DL, the university's distance-learning server.</summary>
public static class DlWelvedorClient
{
    private static readonly HttpClient Http = new HttpClient();

    /// <summary>
    /// Read on every access, so a changed variable applies to the next login.
    /// </summary>
    private static string Url => Environment.GetEnvironmentVariable("DLWELVEDOR_URL") ?? "https://dl.example";

    /// <returns>The token, or null when DL refuses the login and password.</returns>
    public static async Task<string> LoginAsync(string login, string password)
    {
        var body = new StringContent(JsonConvert.SerializeObject(new { login, password }), Encoding.UTF8, "application/json");
        var response = await Http.PostAsync(Url + "/login", body);
        // Checked before EnsureSuccessStatusCode, which would otherwise throw on a 401 instead of
        // returning null.
        if (response.StatusCode == HttpStatusCode.Unauthorized)
            return null;
        // Any other non-success status throws HttpRequestException.
        response.EnsureSuccessStatusCode();
        return JsonConvert.DeserializeAnonymousType(await response.Content.ReadAsStringAsync(), new { token = "" }).token;
    }
}
