/*
 * Sets up the application's root: the constructor installs a navigation page whose single content
 * page shows one centred welcome label, and each App instance creates its own XamarinFormsStorage,
 * exposed through Storage with a private setter. The start, sleep and resume hooks do nothing.
 */
using OLDBLib.Shared.Persistence;
using Xamarin.Forms;

namespace OLDBLib.Shared
{
    public class App : Application
    {
        public IStorage Storage { get; private set; } = new XamarinFormsStorage();

        public App()
        {
            MainPage = new NavigationPage(new ContentPage
            {
                Title = "OLDBLib",
                Content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    Children = {
                        new Label {
                            HorizontalTextAlignment = TextAlignment.Center,
                            Text = "Welcome to Xamarin Forms!"
                        }
                    }
                }
            });
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
