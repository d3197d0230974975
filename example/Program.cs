// The host: the shortest program that starts the app, as the phone would, on the platform stand-in.
// Each line of input is a touch on the screen, until the input ends:
//   tap <text>     the button, row, menu row, toolbar icon (search, home) or image holding <text>
//   type <text>    into the page's entry, or its search bar, which then searches
//   date <date>    in the page's date picker      toggle   the page's switch
//   pick <text>    in the page's picker            back     the back button
//   show           prints the page's title, buttons and rows
using System;
using System.Linq;
using Core;
using Stubs.Platform;
using Xamarin.Forms;

class HostConfig : Glad.Config, IConfig
{
    /// <summary>
    /// new hides Glad.Config.BaseApiUrl rather than overriding it, so a Glad.Config reference still
    /// reads the base value; listing IConfig again maps its members to this class. A set
    /// GLAD_API_URL replaces the base URL.
    /// </summary>
    public new string BaseApiUrl => Environment.GetEnvironmentVariable("GLAD_API_URL") ?? base.BaseApiUrl;
}

static class Program
{
    static void Main()
    {
        // Init runs first because the next line reads Device.Info, which Init sets.
        PhonePlatform.Init();
        var app = new App(new HostConfig()) { ScreenSize = Device.Info.ScaledScreenSize, Scale = Device.Info.ScalingFactor };
        PhonePlatform.LoadApplication(app);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A count of 2 keeps everything after the first space as one text: "tap Sign in" gives
            // verb tap and text "Sign in"; a bare "show" passes an empty text.
            var words = line.Trim().Split(' ', 2);
            if (!Touch(app, words[0], words.Length > 1 ? words[1] : string.Empty))
                Console.WriteLine("Nothing to " + line);
        }
    }

    /// <summary>
    /// An empty text never matches, so a bare tap or pick finds nothing and Main prints "Nothing
    /// to".
    /// </summary>
    static bool Holds(string value, string text) => value != null && text.Length > 0 && value.Contains(text, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// dynamic reads Title from whatever the row is bound to; a null context or a Title that is not
    /// a string gives null.
    /// </summary>
    static string Title(Cell row) => (row.BindingContext as dynamic)?.Title as string;

    static bool Touch(App app, string verb, string text)
    {
        // An open modal page is searched alone; otherwise the navigation page's current page is
        // searched, together with the menu rows when MainPage is a MasterDetailPage.
        var modal = app.MainPage.Navigation.ModalStack.LastOrDefault();
        var page = modal ?? app.NavigationPage.CurrentPage;
        var menu = modal == null ? (app.MainPage as MasterDetailPage)?.Master : null;
        var menuRows = menu == null ? new Cell[0] : PhonePlatform.Elements(menu).OfType<Cell>().ToArray();
        var screen = PhonePlatform.Elements(page).Concat(menuRows).ToList();
        switch (verb)
        {
            case "tap":
                var button = screen.OfType<Button>().FirstOrDefault(b => Holds(b.Text ?? b.Image?.File, text));
                var tool = page.ToolbarItems.FirstOrDefault(t => Holds(t.Icon?.File, text));
                var row = screen.OfType<Cell>().FirstOrDefault(c => Holds(Title(c), text));
                var image = screen.OfType<Core.Views.RemoteImage>().FirstOrDefault(i => Holds(i.Url, text));
                // All four lookups run first, and this chain ranks them button, toolbar icon, row,
                // image, so a button holding the text wins over a row that also holds it. A row is
                // tapped by its index among its ListView's realized rows.
                if (button != null)
                    button.SendClicked();
                else if (tool != null)
                    tool.Command?.Execute(null);
                else if (row != null)
                    ((ListView)row.Parent).NotifyRowTapped(PhonePlatform.Rows((ListView)row.Parent).ToList().IndexOf(row), row);
                else if (image != null)
                    ((TapGestureRecognizer)image.GestureRecognizers[0]).SendTapped(image);
                return button != null || tool != null || row != null || image != null;
            case "type":
                var search = screen.OfType<SearchBar>().FirstOrDefault();
                var entry = screen.OfType<Entry>().FirstOrDefault();
                // A search bar takes precedence over an entry: it gets the text and runs its
                // search, while an entry only gets Text.
                if (search != null)
                {
                    search.Text = text;
                    search.OnSearchButtonPressed();
                }
                else if (entry != null)
                    entry.Text = text;
                return search != null || entry != null;
            case "date":
                var picker = screen.OfType<DatePicker>().FirstOrDefault();
                DateTime date;
                if (picker == null || !DateTime.TryParse(text, out date))
                    return false;
                picker.Date = date;
                return true;
            case "toggle":
                var toggle = screen.OfType<Switch>().FirstOrDefault();
                if (toggle != null)
                    toggle.IsToggled = !toggle.IsToggled;
                return toggle != null;
            case "pick":
                // The first picker with a matching item wins, then its first matching item: "pick
                // bar" selects Bars.
                var choice = screen.OfType<Picker>().FirstOrDefault(p => p.Items.Any(i => Holds(i, text)));
                if (choice != null)
                    choice.SelectedIndex = choice.Items.ToList().FindIndex(i => Holds(i, text));
                return choice != null;
            case "back":
                // back closes the top modal first; without one it pops only when a page sits above
                // the root, so on the root it reports nothing to do.
                if (app.MainPage.Navigation.ModalStack.Count > 0)
                    app.MainPage.Navigation.PopModalAsync();
                else if (app.NavigationPage.Navigation.NavigationStack.Count > 1)
                    app.NavigationPage.PopAsync();
                else
                    return false;
                return true;
            case "show":
                Console.WriteLine("Page: " + page.Title);
                // Buttons are listed first, then rows, with menu rows marked Menu; a row without a
                // Title is shown by the URLs of its RemoteImages.
                foreach (var shown in screen.OfType<Button>().Select(b => "Button: " + (b.Text ?? b.Image?.File))
                    .Concat(screen.OfType<Cell>().Select(c => (menuRows.Contains(c) ? "Menu: " : "Row: ")
                        + (Title(c) ?? "images " + string.Join(", ", PhonePlatform.Elements(c).OfType<Core.Views.RemoteImage>().Select(i => i.Url))))))
                    Console.WriteLine("  " + shown);
                return true;
        }
        return false;
    }
}
