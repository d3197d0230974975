/*
 * Checks the start from splash to explore and the headers each API request carries. Explore waits
 * until the splash view model stops loading, then presses the explore button and asserts that the
 * app's main page became a MainPage. It also waits for the explore list to load, and ScreenTests
 * reuses it. Each test here starts its own App, optionally with a position string that
 * TestApp.Start puts into an environment variable.
 */
using System.Linq;
using Core.Controls;
using Core.Pages;
using Core.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests
{
    public class StartTests
    {
        internal static MainPage Explore(App app)
        {
            TestApp.Until(() => !((SplashViewModel)TestApp.Current(app).BindingContext).IsLoading);
            TestApp.Find<FlatButton>(TestApp.Current(app), b => b.StyleId == "exploreButton").SendClicked();
            var main = Assert.IsType<MainPage>(app.MainPage);
            // Called only for its wait, so callers find the explore list already filled.
            TestApp.LoadedList(app);
            return main;
        }

        [Fact]
        public void LocationFixReachesTheServer()
        {
            var app = TestApp.Start("51.5,-0.12");
            Explore(app);
            // The position passed to Start, latitude then longitude, must reach the explore
            // request as a JSON X-LOCATION header.
            Assert.Contains(TestApp.Requests, r => r.StartsWith("GET /views/explore") && r.Contains("X-LOCATION={\"latitude\":51.5,\"longitude\":-0.12}"));
        }

        [Fact]
        public void WithoutLocationNoHeaderAndNoError()
        {
            var app = TestApp.Start();
            Explore(app);
            Assert.DoesNotContain(TestApp.Requests, r => r.Contains("X-LOCATION"));
            Assert.Empty(TestApp.Alerts);
        }

        [Fact]
        public void HandlerHeadersReachTheServer()
        {
            var app = TestApp.Start();
            Explore(app);
            var request = TestApp.Requests.First(r => r.StartsWith("GET /views/explore"));
            Assert.Contains("X-API=API_KEY_PLACEHOLDER", request);
            Assert.Contains("X-API-VERSION=2.1", request);
            // The device values match the screen size and scale that Start copies from the
            // platform's device info.
            Assert.Contains("X-DEVICE={\"width\":375.0,\"height\":667.0,\"scale\":2.0}", request);
            Assert.Contains("X-APP-PLATFORM=android", request);
            Assert.Contains("Authorization=Bearer", request);
        }

        [Fact]
        public void RefusedRequestShowsError()
        {
            var app = TestApp.Start();
            var main = Explore(app);
            var menu = TestApp.Until(() => TestApp.Find<ListView>(main.Master, l => TestApp.Cells(l).Length > 0));
            // My stay is opened without signing in, so the server answers 401; the app must show
            // this as an alert and then clear IsBusy.
            TestApp.Tap(menu, TestApp.Titles(menu).ToList().IndexOf("My stay"));

            TestApp.Until(() => TestApp.Alerts.FirstOrDefault());
            Assert.Equal(new[] { "Error | mystay: 401 Unauthorized" }, TestApp.Alerts);
            Assert.False(((ViewModel)TestApp.Current(app).BindingContext).IsBusy);
        }
    }
}
