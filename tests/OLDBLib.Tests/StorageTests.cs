/*
 * Checks that App.Storage keeps its values in Application.Properties, which the stub deserializer
 * writes to a JSON file. It also checks that BundesligaStorage reads and writes per-league
 * settings through that storage and falls back to defaults. Each Forms.Init(_file) comes before a
 * new App, so that App loads whatever the earlier App left in the same file.
 */
using System.IO;
using System.Threading.Tasks;
using OLDBLib.Shared;
using OLDBLib.Shared.Model;
using OLDBLib.Shared.Persistence;
using Xamarin.Forms;

namespace OLDBLib.Tests
{
    public class StorageTests
    {
        /// <summary>
        /// xUnit builds a new StorageTests for each test, so each test gets its own folder and
        /// properties file, and the default values asserted below are not disturbed by the other
        /// test.
        /// </summary>
        private readonly string _file = Path.Combine(Replacement.NewFolder(), "properties.json");

        [Fact]
        public async Task AppShowsItsPageAndKeepsStorageInItsProperties()
        {
            Forms.Init(_file);
            var app = new App();
            app.Storage.Put("matchday", 5);
            // The save must be complete before the next App reads the file.
            await Application.Current.SavePropertiesAsync();

            var page = (ContentPage) ((NavigationPage) app.MainPage).CurrentPage;
            Assert.Equal("OLDBLib", page.Title);
            Assert.Equal("Welcome to Xamarin Forms!", ((Label) ((StackLayout) page.Content).Children[0]).Text);

            // A new App reads the saved properties back.
            Forms.Init(_file);
            var storage = new App().Storage;
            Assert.Equal(5, storage.Get<int>("matchday"));
            Assert.False(storage.IsEmpty());
            storage.Remove("matchday");
            // A key that is no longer there reads as the default of the requested type, 0 for int.
            Assert.Equal(0, storage.Get<int>("matchday"));
            Assert.True(storage.IsEmpty());

            // Remove and Clear reach the file as Put does.
            Forms.Init(_file);
            Assert.True(new App().Storage.IsEmpty());
            // This is still the second App's storage, used after a newer App was made; Put
            // followed by Clear must leave nothing in the file for the fourth App.
            storage.Put("theme", Theme.Light);
            storage.Clear();
            Forms.Init(_file);
            Assert.True(new App().Storage.IsEmpty());
        }

        [Fact]
        public void StoresSettingsPerLeagueWithDefaults()
        {
            Forms.Init(_file);
            var properties = new App().Storage;
            var storage = new BundesligaStorage(properties);

            Assert.IsType<Bundesliga1>(storage.GetSelectedLeague());
            // The defaults on a fresh file are group order id 1, show-all off, the dark theme and
            // no cached matchday.
            Assert.Equal(1, storage.GetGroupOrderId("bl1"));
            Assert.False(storage.GetShowAllMatches());
            Assert.Equal(Theme.Dark, storage.GetTheme());
            Assert.Null(storage.GetMatchday("bl1", 5));

            storage.PutGroupOrderId("bl1", 5);
            storage.PutGroupOrderId("wm18", -3);
            storage.PutMatchday("bl1", 5, "[]");
            storage.PutShowAllMatches(true);
            storage.PutTheme(Theme.Light);

            Assert.Equal(5, storage.GetGroupOrderId("bl1"));
            // The test expects the stored -3 to read back as 1, the default, while 5 for bl1 is
            // kept.
            Assert.Equal(1, storage.GetGroupOrderId("wm18"));
            Assert.Equal("[]", storage.GetMatchday("bl1", 5));
            // Cached matchday text is keyed by league and matchday, so matchday 6 stays empty
            // after matchday 5 is stored.
            Assert.Null(storage.GetMatchday("bl1", 6));
            Assert.True(storage.GetShowAllMatches());
            Assert.Equal(Theme.Light, storage.GetTheme());

            // A stored league is read back as its own type.
            properties.Put("selected_league_key", new WorldCup2018());
            Assert.IsType<WorldCup2018>(storage.GetSelectedLeague());
        }
    }
}
