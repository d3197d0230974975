using Core.Helpers;
using Core.Pages;
using Core.ViewModels;
using Glad.Api.Models;
using Xamarin.Forms;

namespace Core
{
    /// <summary>
    /// The application: applies the config's theme and opens on the splash page. The host sets
    /// ScreenSize and Scale from the device.
    /// </summary>
    public class App : Application
    {
        public static App Instance { get; private set; }

        public App(IConfig config)
        {
            Instance = this;
            Config = config;
            Theme.Set(config.Theme, config.ThemeOverrides);
            Location = new LocationManager();

            NavigationPage = new MainNavigationPage(new SplashPage { BindingContext = new SplashViewModel() });
            MainPage = NavigationPage;
        }

        public IConfig Config { get; private set; }

        public Size ScreenSize { get; set; }

        public double Scale { get; set; }

        public LocationManager Location { get; private set; }

        /// <summary>
        /// The navigation page of the current root: the splash stack, or the main page's detail.
        /// </summary>
        public MainNavigationPage NavigationPage { get; set; }

        public Page RootPage { get; set; }

        public bool IsMyStayRoot { get; set; }

        public Page CreateViewPage(string path, string pathTitle)
        {
            return new ViewPage { BindingContext = new ViewModel<ViewDescriptor> { Path = path, Title = pathTitle } };
        }
    }
}
