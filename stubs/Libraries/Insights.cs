// Stand-in for Xamarin.Insights, the crash and error reporting service: a report is written to standard error.
using System;

namespace Xamarin
{
    public static class Insights
    {
        public enum Severity
        {
            Warning,
            Error,
            Critical
        }

        public static void Report(Exception exception, Severity warningLevel = Severity.Warning)
        {
            Console.Error.WriteLine("Insights {0}: {1}", warningLevel, exception);
        }
    }
}
