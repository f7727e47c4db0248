// Stand-in for the OpenLigaDB web API: serves match data from data/{league}/{season}.json.
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace OpenLigaDB;

public static class OpenLigaDbServer
{
    private static readonly string DataDir = Path.Combine(AppContext.BaseDirectory, "data");
    private static readonly JsonSerializerOptions Output = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>Creates the web app with the /api routes mapped; pass e.g. "--urls http://127.0.0.1:0".</summary>
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        app.MapGet("/api/getmatchdata/{league}/{season:int}", (string league, int season) => Reply(Load(league, season)));
        app.MapGet("/api/getmatchdata/{league}/{season:int}/{groupOrderId:int}", (string league, int season, int groupOrderId) =>
            Reply(Load(league, season) is { } all ? new JsonArray(all.Where(m => GroupOrderId(m) == groupOrderId).Select(m => m.DeepClone()).ToArray()) : null));
        app.MapGet("/api/getcurrentgroup/{league}", (string league) => Reply(CurrentGroup(league)));
        return app;
    }

    private static IResult Reply(JsonNode node) =>
        node == null ? Results.NotFound() : Results.Content(node.ToJsonString(Output), "application/json; charset=utf-8");

    private static JsonArray Load(string league, int season)
    {
        var file = Path.Combine(DataDir, league, season + ".json");
        return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) as JsonArray : null;
    }

    private static int GroupOrderId(JsonNode match) => match["Group"]["GroupOrderID"].GetValue<int>();

    private static DateTimeOffset KickOff(JsonNode match) =>
        DateTimeOffset.Parse(match["MatchDateTimeUTC"].GetValue<string>(), CultureInfo.InvariantCulture);

    // Group of the first unfinished match by kick-off; if all are finished, the group of the last match.
    private static JsonNode CurrentGroup(string league)
    {
        var dir = Path.Combine(DataDir, league);
        if (!Directory.Exists(dir)) return null;
        var seasons = Directory.GetFiles(dir, "*.json").Select(Path.GetFileNameWithoutExtension)
            .Select(s => int.TryParse(s, out var n) ? n : (int?)null).Where(n => n != null).Select(n => n.Value);
        if (!seasons.Any()) return null;
        var matches = Load(league, seasons.Max())?.OrderBy(KickOff).ToList();
        if (matches == null || matches.Count == 0) return null;
        var current = matches.FirstOrDefault(m => !m["MatchIsFinished"].GetValue<bool>()) ?? matches[^1];
        return current["Group"].DeepClone();
    }
}
