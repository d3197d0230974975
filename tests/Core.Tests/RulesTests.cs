using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Core.Controls;
using Core.Interfaces;
using Core.Models;
using Core.Pages;
using Core.ViewModels;
using Core.Views;
using Glad.Api.Models;
using Stubs.Platform;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests
{
    public class RulesTests
    {
        public RulesTests()
        {
            PhonePlatform.Init();
        }

        [Fact]
        public void StartShowsSplashInSilverWithBlackText()
        {
            var app = TestApp.Start();

            var splash = Assert.IsType<SplashPage>(TestApp.Current(app));
            Assert.IsType<SilverTheme>(Theme.Current);
            var buttons = TestApp.All<FlatButton>(splash).ToList();
            Assert.Equal(new[] { "SIGN IN", "EXPLORE" }, buttons.Select(b => b.Text));
            Assert.All(buttons, b => Assert.Equal(Color.Black, b.TextColor));
            Assert.Equal(new[] { 0, 2 }, buttons.Select(Grid.GetRow));

            var model = (SplashViewModel)splash.BindingContext;
            // Waits for the splash's own loading to end, so the IsLoading = true set next is the
            // last write; the indicator then shows and the button grid hides.
            TestApp.Until(() => !model.IsLoading);
            model.IsLoading = true;
            Assert.True(TestApp.Find<ActivityIndicator>(splash).IsVisible);
            Assert.False(TestApp.Find<Grid>(splash).IsVisible);
        }

        [Fact]
        public void ThemeByNameWithOverridesAndStyles()
        {
            // A fresh Application gives Theme.Set a new Application.Current, whose Resources
            // receive the theme's styles, such as the list title style at font size 18.
            new Application();
            // An override replaces the theme's value by key, and an unknown key such as NoSuchKey
            // is accepted without error.
            Theme.Set("tan", new Dictionary<string, object> { ["PrimaryColor"] = Color.Red, ["NoSuchKey"] = 1 });
            Assert.IsType<TanTheme>(Theme.Current);
            Assert.Equal(Color.Red, Theme.Current.PrimaryColor);
            var listTitle = (Style)Application.Current.Resources[Styles.ListTitleStyle];
            Assert.Contains(listTitle.Setters, s => s.Property == Label.FontSizeProperty && (int)s.Value == 18);

            new Application();
            // An unknown name such as purple falls back to BlueTheme, while an override of the
            // wrong type, a string for TextColor, throws ArgumentException.
            Theme.Set("purple", new Dictionary<string, object>());
            Assert.IsType<BlueTheme>(Theme.Current);
            Assert.Throws<ArgumentException>(() => Theme.Set("blue", new Dictionary<string, object> { ["TextColor"] = "red" }));
        }

        [Fact]
        public void Extensions()
        {
            // Chunks of two from 0..4 give [0,1], [2,3], [4], with the last one short; a size of 0
            // throws only once enumerated, hence ToList.
            var groups = Enumerable.Range(0, 5).GroupSelect(2).Select(g => g.ToArray()).ToArray();
            Assert.Equal(new[] { new[] { 0, 1 }, new[] { 2, 3 }, new[] { 4 } }, groups);
            Assert.Throws<DivideByZeroException>(() => new[] { 1 }.GroupSelect(0).ToList());

            // GetStringOrDefault uses its fallback only for a missing key: a key holding null
            // gives null, and 7 gives "7". GetDateTimeOrDefault falls back for a null, unparsable
            // or missing value.
            var dict = new Dictionary<string, object> { ["n"] = null, ["d"] = "2026-12-20", ["bad"] = "soon", ["i"] = 7 };
            Assert.Equal("7", dict.GetStringOrDefault("i"));
            Assert.Equal("x", dict.GetStringOrDefault("missing", "x"));
            Assert.Null(dict.GetStringOrDefault("n", "x"));
            var fallback = new DateTime(2000, 1, 1);
            Assert.Equal(new DateTime(2026, 12, 20), dict.GetDateTimeOrDefault("d", fallback));
            Assert.Equal(fallback, dict.GetDateTimeOrDefault("n", fallback));
            Assert.Equal(fallback, dict.GetDateTimeOrDefault("bad", fallback));
            Assert.Equal(fallback, dict.GetDateTimeOrDefault("missing", fallback));

            var col = new ObservableCollection<int> { 1 };
            var added = 0;
            col.CollectionChanged += (s, e) => added++;
            // The null call and the two-item call together raise two CollectionChanged events, and
            // the list ends as 1, 2, 3.
            col.AddRange(null);
            col.AddRange(new List<int> { 2, 3 });
            Assert.Equal(new[] { 1, 2, 3 }, col);
            Assert.Equal(2, added);
        }

        [Fact]
        public void AuthRequestPasswordFollowsCheckInDate()
        {
            var request = new AuthRequest();
            Assert.Equal("password", request.GrantType);
            // Password follows CheckInDate, which starts at today's date at midnight.
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd") + "T00:00:00.0000000", request.Password);

            var changes = new List<string>();
            request.PropertyChanged += (s, e) => changes.Add(e.PropertyName);
            // The first date raises Password before CheckInDate. The same instant with Kind Utc
            // raises nothing, since DateTime equality ignores Kind, and a repeated Username raises
            // only once.
            request.CheckInDate = new DateTime(2026, 12, 20);
            request.CheckInDate = new DateTime(2026, 12, 20, 0, 0, 0, DateTimeKind.Utc);
            request.Username = "ana@example.com";
            request.Username = "ana@example.com";
            Assert.Equal(new[] { "Password", "CheckInDate", "Username" }, changes);
            Assert.Equal("2026-12-20T00:00:00.0000000", request.Password);
        }

        [Fact]
        public void ExtendedPickerSelection()
        {
            var picker = new ExtendedPicker { ItemsSource = new[] { "Restaurants", "Bars" } };
            Assert.Equal(new[] { "Restaurants", "Bars" }, picker.Items);

            // SelectedItem and SelectedIndex follow each other; an item not in ItemsSource sets
            // the index to -1 and SelectedItem back to null.
            picker.SelectedItem = "Bars";
            Assert.Equal(1, picker.SelectedIndex);
            picker.SelectedIndex = 0;
            Assert.Equal("Restaurants", picker.SelectedItem);
            picker.SelectedItem = "Spa";
            Assert.Equal(-1, picker.SelectedIndex);
            Assert.Null(picker.SelectedItem);
        }

        [Fact]
        public void FilterSelection()
        {
            var groups = new FilterGroups
            {
                Title = "Filter",
                Groups = new List<FilterGroup> { new FilterGroup { Id = "r", Title = "Restaurants" }, new FilterGroup { Id = "b", Title = "Bars" } }
            };

            // Initial id b preselects Bars. Titles match case-sensitively, so "restaurants" leaves
            // SelectedFilter null. GetTitle gives an empty string for an unknown id, and an
            // unknown initial id selects nothing.
            var filter = new FilterViewModel(groups, "b");
            Assert.Equal("Bars", filter.SelectedItem);
            Assert.Equal("b", filter.SelectedFilter.Id);
            Assert.True(filter.HasItems);

            filter.SelectedItem = "Restaurants";
            Assert.Equal("r", filter.SelectedFilter.Id);
            filter.SelectedItem = "restaurants";
            Assert.Null(filter.SelectedFilter);

            filter.SelectedItem = "Bars";
            filter.Clear();
            Assert.Null(filter.SelectedItem);
            Assert.Null(filter.SelectedFilter);
            Assert.Equal("Bars", filter.GetTitle("b"));
            Assert.Equal(string.Empty, filter.GetTitle("x"));
            Assert.Null(new FilterViewModel(groups, "x").SelectedFilter);
        }

        /// <summary>
        /// Counts its Unsubscribe calls to show whose binding context MainNavigationPage
        /// unsubscribes.
        /// </summary>
        class Subscriber : IUnsubscribe
        {
            public int Count;
            public void Unsubscribe() => Count++;
        }

        [Fact]
        public async Task PoppedPagesAreUnsubscribed()
        {
            TestApp.Start();
            var root = new Subscriber();
            var navigation = new MainNavigationPage(new ContentPage { BindingContext = root });
            var first = new Subscriber();
            var second = new Subscriber();
            await navigation.PushAsync(new ContentPage { BindingContext = first });
            await navigation.PushAsync(new ContentPage { BindingContext = second });

            // A pop unsubscribes the popped page's context once; PopToRootAsync does so for each
            // page above the root but never the root, and a page pushed again is unsubscribed
            // again.
            await navigation.PopAsync();
            Assert.Equal(1, second.Count);
            await navigation.PopToRootAsync();
            Assert.Equal(1, first.Count);
            await navigation.PushAsync(new ContentPage { BindingContext = first });
            await navigation.PopToRootAsync();
            Assert.Equal(2, first.Count);
            Assert.Equal(0, root.Count);

            // After Cleanup a pop no longer unsubscribes, so second's count stays at 1.
            navigation.Cleanup();
            await navigation.PushAsync(new ContentPage { BindingContext = second });
            await navigation.PopAsync();
            Assert.Equal(1, second.Count);
        }

        [Fact]
        public void NGraphicsConversions()
        {
            // The conversions copy channels and bounds unchanged: 0.25 stays 0.25, with no scaling
            // to 0-255.
            var color = new Color(0.25, 0.5, 0.75, 1).ToNColor();
            Assert.Equal(new[] { 0.25, 0.5, 0.75, 1 }, new[] { color.Red, color.Green, color.Blue, color.Alpha });
            var rect = new Rectangle(1, 2, 3, 4).ToNRect();
            Assert.Equal(new[] { 1.0, 2, 3, 4 }, new[] { rect.X, rect.Y, rect.Width, rect.Height });
        }
    }
}
