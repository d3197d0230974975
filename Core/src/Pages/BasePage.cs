/*
 * Common base for the app's content pages. It exposes bindable flags (AddOverlay, IsRoot,
 * ShowHome, UseDarkStatusBar), paints the background from Theme.Current and binds the page title
 * to the binding context. When a page is pushed above a root, it adds a home toolbar button as the
 * page appears, and the side-menu swipe is enabled only on root pages. MainPage.SetDetail sets
 * IsRoot on each page it installs and calls Cleanup on the pages it drops.
 */
using Xamarin.Forms;
using Core.Interfaces;

namespace Core.Pages
{
    public class BasePage : ContentPage, ICleanup
    {
        /// <summary>
        /// MainPage.SetDetailOverlay sets this to the menu's open state whenever the side menu is
        /// shown or hidden; it defaults to false.
        /// </summary>
        public static readonly BindableProperty AddOverlayProperty =
            BindableProperty.Create("AddOverlay", typeof(bool), typeof(BasePage), false, BindingMode.OneWay);

        public bool AddOverlay
        {
            get { return (bool)GetValue(AddOverlayProperty); }
            set
            {
                // An equal value is skipped, so no redundant SetValue or PropertyChanged
                // notification is raised.
                if (AddOverlay == value) return;
                SetValue(AddOverlayProperty, value);
                OnPropertyChanged("AddOverlay");
            }
        }

        public static readonly BindableProperty IsRootProperty =
            BindableProperty.Create("IsRoot", typeof(bool), typeof(BasePage), false, BindingMode.OneWay);

        public bool IsRoot
        {
            get { return (bool)GetValue(IsRootProperty); }
            set
            {
                if (IsRoot == value) return;
                SetValue(IsRootProperty, value);
                OnPropertyChanged("IsRoot");
            }
        }

        /// <summary>
        /// Defaults to true, so a pushed page gets a home button unless it opts out.
        /// </summary>
        public static readonly BindableProperty ShowHomeProperty =
            BindableProperty.Create("ShowHome", typeof(bool), typeof(BasePage), true, BindingMode.OneWay);

        public bool ShowHome
        {
            get { return (bool)GetValue(ShowHomeProperty); }
            set
            {
                if (ShowHome == value) return;
                SetValue(ShowHomeProperty, value);
                OnPropertyChanged("ShowHome");
            }
        }

        public static readonly BindableProperty UseDarkStatusBarProperty =
            BindableProperty.Create("UseDarkStatusBar", typeof(bool), typeof(BasePage), false, BindingMode.OneWay);

        private bool _homeAdded;

        /// <summary>
        /// Theme.Set must have run before any page is constructed, because BackgroundColor is read
        /// from Theme.Current here.
        /// </summary>
        public BasePage()
        {
            BackgroundColor = Theme.Current.BackgroundColor;
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            UseDarkStatusBar = false;

            // Keeps Page.Title in step with a Title property on whatever binding context is
            // assigned later.
            this.SetBinding(Page.TitleProperty, "Title");
        }

        /// <summary>
        /// Reads a style that Theme.SetupStyles registered by key, for example
        /// GetStyle("TextStyle"); the as-cast gives null when the entry is not a Style.
        /// </summary>
        public Style GetStyle(string key)
        {
            return Application.Current.Resources[key] as Style;
        }

        private View _titleView;

        public View TitleView
        {
            get
            {
                return _titleView;
            }
            set
            {
                if (_titleView == value)
                {
                    return;
                }
                _titleView = value;
                OnPropertyChanged("TitleView");
            }
        }

        protected override void OnAppearing()
        {
            // _homeAdded keeps this to one button per page, since OnAppearing fires again each
            // time the page returns to the top. With two pages on the stack, the top one gets a
            // button bound to PopToRootCommand on its own binding context if it is not IsRoot and
            // ShowHome is true; a single-page stack never does.
            if (!_homeAdded && !IsRoot && ShowHome && App.Instance != null && App.Instance.NavigationPage != null && App.Instance.NavigationPage.Navigation.NavigationStack.Count > 1)
            {
                var homeButton = new ToolbarItem
                {
                    Icon = "ic_home_white.png"
                };
                homeButton.SetBinding(MenuItem.CommandProperty, "PopToRootCommand");
                ToolbarItems.Add(homeButton);
                _homeAdded = true;
            }
            base.OnAppearing();

            // Swipe to open the side menu is allowed only while a root page is showing.
            if (App.Instance.MainPage is MainPage)
            {
                var mainPage = App.Instance.MainPage as MainPage;
                mainPage.IsGestureEnabled = IsRoot;
            }
        }

        public bool UseDarkStatusBar
        {
            get { return (bool)GetValue(UseDarkStatusBarProperty); }
            set
            {
                if (UseDarkStatusBar == value) return;
                SetValue(UseDarkStatusBarProperty, value);
                OnPropertyChanged("UseDarkStatusBar");
            }
        }

        /// <summary>
        /// Drops the page's content tree and binding context so the page no longer holds its views
        /// or view model; MainPage calls this on each page of a navigation stack it replaces.
        /// </summary>
        public virtual void Cleanup()
        {
            Content = null;
            BindingContext = null;
        }
    }
}
