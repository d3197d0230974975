// Starts the stand-in server once, on a free loopback port, and the app on the platform stand-in
// as the example host does; helpers find, tap and wait on what the app shows.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Core;
using Stubs.Platform;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Core.Tests
{
    /// <summary>
    /// Gives the app the base URL of the server TestApp started; new hides the inherited
    /// BaseApiUrl, so this value is seen only through TestConfig or IConfig references.
    /// </summary>
    class TestConfig : Glad.Config, IConfig
    {
        public new string BaseApiUrl => TestApp.Url;
    }

    static class TestApp
    {
        /// <summary>
        /// Holds every line the server writes to standard output; lines are appended from the
        /// output event thread, so every access takes the lock.
        /// </summary>
        static readonly List<string> lines = new List<string>();
        /// <summary>
        /// Lazy runs StartServer once for the whole test run, and later tests reuse the same
        /// process and address.
        /// </summary>
        static readonly Lazy<string> url = new Lazy<string>(StartServer);

        public static string Url => url.Value;

        public static App Start(string position = null)
        {
            // Setting null removes the variable, so tests without a position start with none set.
            Environment.SetEnvironmentVariable("GLAD_POSITION", position);
            _ = Url; // the server is up before the app starts
            PhonePlatform.Init();
            // Clears the lines from earlier tests, including the Listening line, so Requests hold
            // only this app's traffic.
            lock (lines)
                lines.Clear();
            var app = new App(new TestConfig()) { ScreenSize = Device.Info.ScaledScreenSize, Scale = Device.Info.ScalingFactor };
            PhonePlatform.LoadApplication(app);
            return app;
        }

        /// <summary>The request lines the server printed since the app started.</summary>
        public static string[] Requests
        {
            get { lock (lines) return lines.Where(l => !l.StartsWith("Listening")).ToArray(); }
        }

        /// <summary>
        /// Alerts are flattened to "title | message", the form the tests compare against.
        /// </summary>
        public static string[] Alerts => PhonePlatform.Alerts.Select(a => a.Title + " | " + a.Message).ToArray();

        public static T Until<T>(Func<T> get)
        {
            var watch = Stopwatch.StartNew();
            while (true)
            {
                var value = get();
                // A value counts as ready when it is neither null nor false, so the same helper
                // waits on objects and on bool conditions; for a condition it returns true.
                if (value != null && !Equals(value, false))
                    return value;
                // Gives up after 15 seconds with the awaited type and any alerts shown so far, to
                // show why the wait failed.
                if (watch.Elapsed > TimeSpan.FromSeconds(15))
                    throw new TimeoutException("waited for " + typeof(T).Name + "; alerts: " + string.Join("; ", Alerts));
                Thread.Sleep(20);
            }
        }

        public static T Find<T>(Element root, Func<T, bool> match = null) where T : Element
        {
            // Without a match function it returns the first element of the type, and it returns
            // null when none exists, which keeps Until polling.
            return All<T>(root).FirstOrDefault(e => match == null || match(e));
        }

        public static IEnumerable<T> All<T>(Element root) where T : Element => PhonePlatform.Elements(root).OfType<T>();

        public static Cell[] Cells(ListView list) => PhonePlatform.Rows(list);

        public static void Tap(ListView list, int index)
        {
            // Raises the row tap with the index and the cell built for that row; an index outside
            // the rows throws.
            list.NotifyRowTapped(index, Cells(list)[index]);
        }

        public static Page Current(App app) => app.NavigationPage.CurrentPage;

        /// <summary>The list the current page shows, once its items have loaded.</summary>
        public static ListView LoadedList(App app) => Until(() => Find<ListView>(Current(app), l => l.ItemsSource != null));

        /// <summary>
        /// Title is read through dynamic, so a binding context without a Title property throws, and
        /// a Title that is not a string becomes null.
        /// </summary>
        public static string[] Titles(ListView list) => Cells(list).Select(c => ((dynamic)c.BindingContext).Title as string).ToArray();

        static string StartServer()
        {
            // Port 0 lets the system pick a free loopback port; the listener is stopped right away
            // so the server process can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // The server runs from the test output folder, and its output is read asynchronously
            // so each printed line lands in lines.
            var server = Process.Start(new ProcessStartInfo("dotnet", $"ApiServer.dll --urls {address}")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardOutput = true,
                UseShellExecute = false
            });
            server.OutputDataReceived += (sender, e) =>
            {
                if (e.Data != null)
                    lock (lines)
                        lines.Add(e.Data);
            };
            server.BeginOutputReadLine();
            // Kills the server when the test process exits.
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => server.Kill();
            // Waits for the server's Listening line, so Url is returned only once requests can be
            // served.
            Until(() => { lock (lines) return lines.Any(l => l.StartsWith("Listening")); });
            return address;
        }
    }
}
