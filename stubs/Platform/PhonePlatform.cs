// Stand-in for the phone platform: what the iOS/Android host would do, with no phone.
// Init sets the platform services and device info (an Android phone; main thread = caller)
// and answers every alert with its cancel button. LoadApplication shows app.MainPage and
// sends Appearing/Disappearing to pages as they are shown and hidden, printing each.
// Elements and Rows tell what a page puts on the screen, for a caller to touch.
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs.Platform;

public static class PhonePlatform
{
    static readonly object Subscriber = new object();
    static readonly object Visible = new object();
    static readonly ConditionalWeakTable<object, object> Hooked = new();
    static bool subscribed;

    public static List<AlertArguments> Alerts { get; } = new();

    public static void Init()
    {
        Device.PlatformServices = new Services();
        Device.Info = new Info();
        Device.SetIdiom(TargetIdiom.Phone);
        DependencyService.Register<ISystemResourcesProvider, Resources>();
        Alerts.Clear();
        if (!subscribed)
        {
            subscribed = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (page, a) =>
            {
                Alerts.Add(a);
                Console.WriteLine($"Alert: {a.Title} | {a.Message} | {a.Cancel}");
                a.SetResult(false);
            });
        }
    }

    public static void LoadApplication(Application app)
    {
        if (!Hooked.TryAdd(app, Subscriber))
        {
            return;
        }
        var main = app.MainPage;
        app.PropertyChanged += (s, e) =>
        {
            if (e.PropertyName == nameof(Application.MainPage))
            {
                Hide(main);
                Show(main = app.MainPage);
            }
        };
        app.ModalPushed += (s, e) =>
        {
            Hide(Top(app, 1));
            Show(e.Modal);
        };
        app.ModalPopped += (s, e) =>
        {
            Hide(e.Modal);
            Show(Top(app, 0));
        };
        Show(main);
    }

    // What an element puts on the screen: itself, its children, and each list's rows as a renderer
    // realizes them.
    public static IEnumerable<Element> Elements(Element root)
    {
        IEnumerable<Element> children = root is ListView list ? Rows(list) : ((IElementController)root).LogicalChildren;
        return new[] { root }.Concat(children.SelectMany(Elements));
    }

    public static Cell[] Rows(ListView list)
    {
        var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
        return Enumerable.Range(0, rows.Count).Select(i => rows[i]).ToArray();
    }

    // The page under the `skip` top modal pages.
    static Page Top(Application app, int skip)
    {
        var stack = app.MainPage.Navigation.ModalStack;
        return stack.Count > skip ? stack[stack.Count - 1 - skip] : app.MainPage;
    }

    // The pages shown with a page: a flyout's menu and detail, a container's current page.
    static Page[] Children(Page page) =>
        page is FlyoutPage f ? new[] { f.Flyout, f.Detail }
        : page is IPageContainer<Page> c ? new[] { c.CurrentPage }
        : new Page[0];

    // SendAppearing forwards to IPageContainer.CurrentPage and ignores a page already shown.
    static void Show(Page page)
    {
        if (page != null)
        {
            Hook(page);
            page.IsPlatformEnabled = true; // as a renderer does; DisplayAlert waits for it
            page.SendAppearing();
            Array.ForEach(Children(page), Show);
        }
    }

    static void Hide(Page page)
    {
        if (page != null)
        {
            Array.ForEach(Children(page), Hide);
            page.SendDisappearing();
        }
    }

    // Hooks a page and the pages shown with it, before SendAppearing reaches them.
    static void Hook(Page page)
    {
        if (page == null)
        {
            return;
        }
        if (Hooked.TryAdd(page, Subscriber))
        {
            page.Appearing += (s, e) => Track("Appearing", page, true);
            page.Disappearing += (s, e) => Track("Disappearing", page, false);
            page.PropertyChanging += (s, e) => Swap(page, e.PropertyName, Hide);
            page.PropertyChanged += (s, e) => Swap(page, e.PropertyName, Show);
        }
        Array.ForEach(Children(page), Hook);
    }

    // A shown page whose menu, detail or current page changes hides the old one and shows the new.
    static void Swap(Page page, string property, Action<Page> action)
    {
        if (Hooked.TryGetValue(page, out var state) && state == Visible)
        {
            action(property == "Flyout" ? (page as FlyoutPage)?.Flyout
                : property == "Detail" ? (page as FlyoutPage)?.Detail
                : property == "CurrentPage" ? (page as IPageContainer<Page>)?.CurrentPage
                : null);
        }
    }

    static void Track(string what, Page page, bool shown)
    {
        Hooked.AddOrUpdate(page, shown ? Visible : Subscriber);
        if (!(page is NavigationPage))
        {
            Console.WriteLine($"{what}: {page.GetType().Name} \"{page.Title}\"");
        }
    }

    // CurrentOrientation defaults to Portrait.
    class Info : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(750, 1334);
        public override Size ScaledScreenSize => new Size(375, 667);
        public override double ScalingFactor => 2;
    }

    class Resources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class TimerTicker : Ticker
    {
        readonly Timer timer;

        public TimerTicker()
        {
            timer = new Timer(_ => SendSignals());
        }

        protected override void EnableTimer() => timer.Change(16, 16);
        protected override void DisableTimer() => timer.Change(Timeout.Infinite, Timeout.Infinite);
    }

    // The app's own storage, in a folder of the temp directory.
    class Storage : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(Path.GetTempPath(), "phone-platform-storage", path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    class Services : IPlatformServices
    {
        static readonly HttpClient Http = new();

        public bool IsInvokeRequired => false;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => action();
        public Ticker CreateTicker() => new TimerTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken token) => Http.GetStreamAsync(uri, token);
        public IIsolatedStorageFile GetUserStoreForApplication() => new Storage();
        public SizeRequest GetNativeSize(VisualElement view, double width, double height) => new SizeRequest();
        public void OpenUriAction(Uri uri) { }
        public void QuitApplication() { }

        public void StartTimer(TimeSpan interval, Func<bool> callback) => Task.Run(async () =>
        {
            do
            {
                await Task.Delay(interval);
            }
            while (callback());
        });

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small or NamedSize.Caption => 12,
            NamedSize.Subtitle => 15,
            NamedSize.Medium or NamedSize.Body => 17,
            NamedSize.Large => 22,
            NamedSize.Header or NamedSize.Title => 28,
            _ => 14,
        };
    }
}
