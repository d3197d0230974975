/*
 * Drives the splash page. LoadAsync raises IsLoading while the app's LocationManager obtains a
 * location. Explore replaces MainPage with a main page opening the "explore" view. Sign-in pushes
 * the sign-in page onto the current navigation stack, which is still the splash stack.
 */
using System.Threading.Tasks;
using Core.Pages;
using Xamarin.Forms;

namespace Core.ViewModels
{
    /// <summary>
    /// The splash page's model: takes a location fix, then offers sign-in and explore.
    /// </summary>
    public class SplashViewModel : ViewModel
    {
        bool _IsLoading;
        Command _ExploreCommand;
        Command _SignInCommand;

        public bool IsLoading
        {
            get { return _IsLoading; }
            set { SetProperty(ref _IsLoading, value); }
        }

        public async Task LoadAsync()
        {
            IsLoading = true;
            await App.Instance.Location.GetLocationAsync();
            IsLoading = false;
        }

        /// <summary>
        /// Each command is created on first access and reused, so every binding gets the same
        /// instance.
        /// </summary>
        public Command ExploreCommand
        {
            get
            {
                return _ExploreCommand ?? (_ExploreCommand = new Command(() =>
                    App.Instance.MainPage = new MainPage(App.Instance.CreateViewPage("explore", "Explore"), false) { BindingContext = new MainViewModel() }));
            }
        }

        public Command SignInCommand
        {
            get
            {
                return _SignInCommand ?? (_SignInCommand = new Command(async () =>
                    await Navigation.PushAsync(new SignInPage { BindingContext = new SignInViewModel() })));
            }
        }
    }
}
