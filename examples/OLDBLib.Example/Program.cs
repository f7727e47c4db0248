// The library's example: does a Xamarin.Forms host's part (Forms.Init, new App), then shows a league table.
// Usage: dotnet run --project examples/OLDBLib.Example -- <season> <matchday> [tournament]
using System;
using System.Linq;
using OLDBLib.Shared;
using OLDBLib.Shared.Download;
using OLDBLib.Shared.Model;
using OLDBLib.Shared.Persistence;
using OLDBLib.Shared.Table;
using OLDBLib.Shared.UI;
using Xamarin.Forms;

var tournament = args.Length == 3 && args[2] == "tournament";
if (args.Length < 2 || args.Length > 3 || (args.Length == 3 && !tournament)
    || !int.TryParse(args[0], out var season) || !int.TryParse(args[1], out var matchday))
{
    Console.Error.WriteLine("usage: OLDBLib.Example <season> <matchday> [tournament]");
    return 2;
}

Forms.Init();
var app = new App();
var page = (ContentPage)((NavigationPage)app.MainPage).CurrentPage;
Console.WriteLine(page.Title);
Console.WriteLine(((StackLayout)page.Content).Children.OfType<Label>().First().Text);

var storage = new ExampleStorage(app.Storage, season);
storage.PutGroupOrderId(storage.GetSelectedLeague().LeagueShortcut, matchday);
// Put starts the save without awaiting it; saves run one at a time, so this one ends after it.
await Application.Current.SavePropertiesAsync();

TableCalculator calculator = tournament ? new TournamentTableCalculator() : new LeagueTableCalculator();
var manager = new TableManager(calculator, OLDBDownloaderFactory.Create(), new OLDBParser(), storage, new ConsoleProgress());
manager.CalculationFailed += () => Console.WriteLine("calculation failed");
var rows = await manager.ShowLeagueTable();
if (rows == null)
{
    return 1;
}
for (var i = 0; i < rows.Count; i++)
{
    Console.WriteLine($"{i + 1}. {rows[i]}");
}
return 0;

class ExampleStorage : OLDBStorage
{
    private readonly int _season;

    public ExampleStorage(IStorage storage, int season) : base(storage)
    {
        _season = season;
    }

    public override int GetLeagueSeason() => _season;

    protected override League GetDefaultLeague() => new Bundesliga1();
}

class ConsoleProgress : IProgress
{
    public void ShowProgress() => Console.WriteLine("progress shown");

    public void HideProgress() => Console.WriteLine("progress hidden");
}
