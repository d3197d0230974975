/*
 * Builds the start screen in code: a background image, and at the bottom a busy indicator stacked
 * above a row of flat buttons for signing in and, unless the app config hides it, exploring. The
 * buttons fire SignInCommand and ExploreCommand on the binding context. That context's IsLoading
 * property decides whether the indicator or the buttons are visible. When the page appears it
 * starts LoadAsync on its SplashViewModel.
 */
using Core.Controls;
using Core.ViewModels;
using Xamarin.Forms;

namespace Core.Pages
{
    public partial class SplashPage : BasePage
    {
        public SplashPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            // Device.OnPlatform runs the first action on iOS and the second on Android; other
            // platforms set no image here.
            Device.OnPlatform(SetIOSImage, SetImage);

            var bgGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                ColumnSpacing = 10,
                VerticalOptions = LayoutOptions.End,
                HeightRequest = 60,
                MinimumHeightRequest = 60,
                RowSpacing = 0,
                Padding = 0
            };
            // Three rows: the buttons' row, a 20-unit row that holds the divider, and a third star
            // row.
            bgGrid.RowDefinitions.Add(new RowDefinition());
            bgGrid.RowDefinitions.Add(new RowDefinition { Height = 20 });
            bgGrid.RowDefinitions.Add(new RowDefinition());

            // Starts with one column, enough for Sign In alone; the Explore branch adds a 1-unit
            // divider column and a second star column.
            bgGrid.ColumnDefinitions.Add(new ColumnDefinition());

            var signInButton = new FlatButton
                {
                    StyleId = "signinButton",
                    BorderWidth = 0,
                    BackgroundColor = Color.Transparent,
                    TextColor = Theme.Current.SplashTextColor,
                    Text = Resx.Strings.SignIn.ToUpper(),
                    FontSize = 20,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 60,
                    MinimumHeightRequest = 60
                }.SetTapCommand("SignInCommand");
            bgGrid.AddView(signInButton, 0, 0, columnSpan: 3);

            if (!App.Instance.Config.HideExplore)
            {
                bgGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
                bgGrid.ColumnDefinitions.Add(new ColumnDefinition());
                var exploreButton = new FlatButton
                {
                    StyleId = "exploreButton",
                    BorderWidth = 0,
                    BackgroundColor = Color.Transparent,
                    TextColor = Theme.Current.SplashTextColor,
                    Text = Resx.Strings.Explore.ToUpper(),
                    FontSize = 20,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 60,
                    MinimumHeightRequest = 60
                }.SetTapCommand("ExploreCommand");
                // AddView returns a value that accepts another AddView, so the divider and the
                // Explore button are added in one chained statement.
                bgGrid.AddView(new BoxView { WidthRequest = 1, HeightRequest = 20, BackgroundColor = Theme.Current.SplashTextColor, HorizontalOptions = LayoutOptions.CenterAndExpand }, 1, 1).AddView(
                    exploreButton, 2, 0, columnSpan: 3);
            }

            // The inverse converter hides the buttons while IsLoading is true, and the indicator
            // is shown only then, so one of the two is visible at a time.
            bgGrid.SetBinding(IsVisibleProperty, "IsLoading", converter: new InverseBoolConverter());

            var indicator = ViewExtensions.CreateActivityIndicator(Theme.Current.SplashTextColor, "IsLoading");
            indicator.SetBinding(IsVisibleProperty, "IsLoading");
            var stacklayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.End,
                Spacing = 0,
                Padding = 0,
                HeightRequest = 80,
                Children = {
                    indicator,
					bgGrid
				}
            };

            Content = stacklayout;
        }

        private void SetImage()
        {
            BackgroundImage = "background.png";
        }

        /// <summary>
        /// BindingContext must already be a SplashViewModel when the page appears, since any other
        /// type makes the cast throw. Loading starts after the base appearing logic, and because
        /// the method is async void it returns to its caller at the first await.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var vm = (SplashViewModel)BindingContext;

            await vm.LoadAsync();
        }
    }
}
