/*
 * Drives the main screen through its menu, lists, filter picker, gallery, search and navigation
 * stack, and checks each screen against what the separately started API server returns and logs.
 * Each test gets a fresh App from TestApp.Start through the field initializer. It reaches the main
 * page through Explore, which waits for the splash to finish loading and presses its explore
 * button. Helpers then find controls in the visual tree, tap rows and poll with TestApp.Until,
 * because page content arrives asynchronously. Server request lines recorded since the app started
 * are read back through TestApp.Requests.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Core.Models;
using Core.Pages;
using Core.ViewModels;
using Core.Views;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests
{
    public class ScreenTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts its own App, and Start
        /// clears the recorded lines, so Requests only hold this test's traffic.
        /// </summary>
        App app = TestApp.Start();

        MainPage Explore() => StartTests.Explore(app);

        /// <summary>
        /// Polls until the master pane holds a ListView with at least one row, because the menu
        /// items fill in after the page appears.
        /// </summary>
        ListView Menu(MainPage main) => TestApp.Until(() => TestApp.Find<ListView>(main.Master, l => TestApp.Cells(l).Length > 0));

        /// <summary>
        /// Taps the menu row with the given title and returns the page the navigation page now
        /// shows; an unknown title gives index -1, and Tap then throws on the cell lookup.
        /// </summary>
        Page Choose(MainPage main, string title)
        {
            var menu = Menu(main);
            TestApp.Tap(menu, TestApp.Titles(menu).ToList().IndexOf(title));
            return TestApp.Current(app);
        }

        /// <summary>
        /// A detail page counts as searchable when its toolbar has an item with the search icon.
        /// </summary>
        static bool HasSearch(Page page) => page.ToolbarItems.Any(t => t.Icon == "search.png");

        [Fact]
        public void ExploreShowsExploreAndMenu()
        {
            var main = Explore();
            Assert.Equal("Explore", TestApp.Current(app).Title);
            Assert.False(app.IsMyStayRoot);
            // The explore rows come from the server's explore view, and the seven menu titles are
            // checked in order.
            Assert.Equal(new[] { "Restaurants and bars", "Our hotel", "Rooftop pool" }, TestApp.Titles(TestApp.LoadedList(app)));
            Assert.Equal(new[] { "Explore", "My stay", "Dining", "Gallery", "Messages", "About us", "Spa" }, TestApp.Titles(Menu(main)));
        }

        [Fact]
        public void MenuItemsReplaceTheDetail()
        {
            var main = Explore();
            // Kept so the test can check, after switching, that this page's view model was
            // detached.
            var explore = (BasePage)TestApp.Current(app);

            var dining = Choose(main, "Dining");
            Assert.IsType<ViewPage>(dining);
            Assert.True(HasSearch(dining));
            // Choosing another menu item clears the previous page's BindingContext.
            Assert.Null(explore.BindingContext);
            Assert.Equal("Dining", dining.Title);
            Assert.Equal(3, TestApp.Cells(TestApp.LoadedList(app)).Length);

            // Choosing the item already shown returns the same page instance instead of building a
            // new one.
            Assert.Same(dining, Choose(main, "Dining"));

            var spa = Choose(main, "Spa");
            var web = TestApp.Find<WebContentView>(spa);
            Assert.Equal("https://example.com/spa", ((UrlWebViewSource)TestApp.Find<WebView>(web).Source).Url);
            // Clearing the view's binding context must leave the WebView's URL in place, so the
            // source is read again afterwards.
            web.BindingContext = null;
            Assert.Equal("https://example.com/spa", ((UrlWebViewSource)TestApp.Find<WebView>(web).Source).Url);
            Assert.False(HasSearch(spa));
        }

        [Fact]
        public void EmptyPathAndCommandItems()
        {
            var main = Explore();
            var explore = TestApp.Current(app);
            var ran = 0;
            // An item with an empty path leaves the current page unchanged.
            main.HandleMenuItemChanged(new MenuItemModel { Title = "Nothing", Path = "" });
            Assert.Same(explore, TestApp.Current(app));
            // An item with a Command runs it with its CommandParameter, here adding 2 to ran, and
            // also leaves the page in place.
            main.HandleMenuItemChanged(new MenuItemModel { Title = "Run", Command = new Command(p => ran += (int)p), CommandParameter = 2 });
            Assert.Equal(2, ran);
            Assert.Same(explore, TestApp.Current(app));
        }

        [Fact]
        public void ListFilterReloadsWithTheGroup()
        {
            Choose(Explore(), "Dining");
            Assert.Equal(3, TestApp.Cells(TestApp.LoadedList(app)).Length);
            var page = TestApp.Current(app);
            var picker = TestApp.Find<ExtendedPicker>(page);
            Assert.Equal(new[] { "Restaurants", "Bars" }, picker.Items);

            // Selecting index 1, Bars, makes the page request the dining view again with
            // filter=bars, and the test then polls until the list shrinks to one row.
            picker.SelectedIndex = 1;
            TestApp.Until(() => TestApp.Requests.Any(r => r.StartsWith("GET /views/dining?filter=bars")));
            var list = TestApp.Until(() => TestApp.Find<ListView>(page, l => TestApp.Cells(l).Length == 1));
            Assert.Equal(new[] { "Blue Lounge" }, TestApp.Titles(list));
        }

        [Fact]
        public void MessagesShowReadDotOnUnreadOnly()
        {
            Choose(Explore(), "Messages");
            var cells = TestApp.Cells(TestApp.LoadedList(app)).Cast<MessageListViewCell>();
            // Each message cell has a circle label, and its visibility is collected in row order;
            // only the second message is expected to show the dot.
            var dots = cells.Select(c => TestApp.Find<Label>(c.View, l => l.Text == FontAwesome.Circle).IsVisible);
            Assert.Equal(new[] { false, true }, dots);
        }

        [Fact]
        public void ItemWithPathPushesPageWithHome()
        {
            Explore();
            var list = TestApp.LoadedList(app);
            // Tapping the third explore row pushes nothing, so the stack stays at one page;
            // tapping the second row pushes a page titled Our hotel.
            TestApp.Tap(list, 2);
            Assert.Single(app.NavigationPage.Navigation.NavigationStack);

            TestApp.Tap(list, 1);
            var about = TestApp.Current(app);
            Assert.Equal("Our hotel", about.Title);
            // The WebView appears after loading, so it is polled; its HTML must be a full document
            // containing the About us heading.
            var html = (HtmlWebViewSource)TestApp.Until(() => TestApp.Find<WebView>(about))?.Source;
            Assert.StartsWith("<html>", html.Html);
            Assert.Contains("<h1>About us</h1>", html.Html);

            var home = about.ToolbarItems.Single(t => t.Icon == "ic_home_white.png");
            // The home toolbar command pops back to the root, and the test waits until the stack
            // is down to one page.
            home.Command.Execute(null);
            TestApp.Until(() => app.NavigationPage.Navigation.NavigationStack.Count == 1);
        }

        [Fact]
        public void GalleryOpensImagesAtTheTappedOne()
        {
            Choose(Explore(), "Gallery");
            var cells = TestApp.Cells(TestApp.LoadedList(app)).Cast<GalleryViewCell>().ToArray();
            Assert.Equal(3, cells.Length);
            // Rows hold two images each, so five images fill three rows and the last row's second
            // slot is null.
            Assert.Null(((GalleryRowViewModel)cells[2].BindingContext).Item2);

            // Row 1 holds the third and fourth images, so its last RemoteImage is the fourth.
            // Tapping it through its first gesture recognizer should open the gallery at
            // zero-based index 3.
            var image = TestApp.All<RemoteImage>(cells[1].View).Last();
            Assert.Equal("https://example.com/img/4-thumb.jpg", image.Url);
            ((TapGestureRecognizer)image.GestureRecognizers[0]).SendTapped(image);

            // The gallery is shown modally, so it is polled from the modal stack; its button
            // closes it, and the test waits for the modal stack to empty.
            var gallery = (ImageGalleryPage)TestApp.Until(() => app.NavigationPage.Navigation.ModalStack.FirstOrDefault());
            var model = (ImageGalleryViewModel)gallery.BindingContext;
            Assert.Equal(5, model.Images.Count);
            Assert.Equal(3, model.SelectedIndex);
            TestApp.Find<Button>(gallery).SendClicked();
            TestApp.Until(() => app.NavigationPage.Navigation.ModalStack.Count == 0);
        }

        [Fact]
        public void SearchShowsMatchingItems()
        {
            Explore();
            ((ICommand)((ViewModel)TestApp.Current(app).BindingContext).SearchCommand).Execute(null);
            var page = Assert.IsType<SearchPage>(TestApp.Current(app));
            var bar = TestApp.Find<SearchBar>(page);

            // An empty query yields an empty list and a known term yields exactly one match. An
            // unknown term empties the list again without raising an alert.
            bar.Text = "";
            bar.OnSearchButtonPressed();
            Assert.Empty(TestApp.Cells(TestApp.Until(() => TestApp.Find<ListView>(page))));

            bar.Text = "breakfast";
            bar.OnSearchButtonPressed();
            var found = TestApp.Until(() => TestApp.Find<ListView>(page, l => TestApp.Cells(l).Length > 0));
            Assert.Equal(new[] { "The Terrace" }, TestApp.Titles(found));

            bar.Text = "zzzz";
            bar.OnSearchButtonPressed();
            TestApp.Until(() => TestApp.Find<ListView>(page, l => TestApp.Cells(l).Length == 0));
            Assert.Empty(TestApp.Alerts);
        }

        [Fact]
        public async Task PoppedPageFilterNoLongerReloads()
        {
            Explore();
            TestApp.Tap(TestApp.LoadedList(app), 0);
            var dining = TestApp.Current(app);
            // Tapping the first explore row opens the dining view, and its model's Filter is set
            // only once the picker exists, so it is polled.
            var model = (ViewModel<Glad.Api.Models.ViewDescriptor>)dining.BindingContext;
            var filter = TestApp.Until(() => model.Filter);

            // After the pop the model drops its Filter, so changing the old picker must send no
            // request; the request count is compared across a 300 ms pause.
            await app.NavigationPage.PopAsync();
            Assert.Null(model.Filter);
            var requests = TestApp.Requests.Length;
            filter.SelectedItem = "Bars";
            await Task.Delay(300);
            Assert.Equal(requests, TestApp.Requests.Length);
        }
    }
}
