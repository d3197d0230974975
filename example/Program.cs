// The host: the shortest program that starts the app, as the phone would, on the platform stand-in.
using System;
using Core;
using Stubs.Platform;
using Xamarin.Forms;

class HostConfig : Glad.Config, IConfig
{
    public new string BaseApiUrl => Environment.GetEnvironmentVariable("GLAD_API_URL") ?? base.BaseApiUrl;
}

static class Program
{
    static void Main()
    {
        PhonePlatform.Init();
        var app = new App(new HostConfig()) { ScreenSize = Device.Info.ScaledScreenSize, Scale = Device.Info.ScalingFactor };
        PhonePlatform.LoadApplication(app);

        // The app runs until its input ends.
        while (Console.ReadLine() != null)
        {
        }
    }
}
