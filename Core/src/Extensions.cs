using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Core
{
    public static class Extensions
    {
        /// <summary>
        /// Splits the sequence into consecutive chunks of groupSize by position, and the last chunk
        /// may be shorter. With groupSize 2, five items give [0,1], [2,3] and [4]. A groupSize of
        /// zero throws DivideByZeroException once the result is enumerated.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> GroupSelect<T>(this IEnumerable<T> list, int groupSize)
        {
            return list.Select((t, i) => new { t, i })
                                  .GroupBy(x => x.i / groupSize, x => x.t);
        }

        /// <summary>
        /// Gets a value from a dictionary and converts it to a string. If the key does not exist then returns the default value if specified
        /// </summary>
        public static string GetStringOrDefault(this IDictionary<string, object> dict, string key, string defaultValue = null)
        {
            object value;
            if (!dict.TryGetValue(key, out value))
                return defaultValue;

            // A key that exists with a null value returns null, not defaultValue.
            return value?.ToString();
        }

        /// <summary>
        /// Extracts a value from a dictionary and parses it to a date. this will return
        /// the default value if the key does not exist, the value is null or it cannot be parsed.
        /// </summary>
        public static DateTime GetDateTimeOrDefault(this IDictionary<string, object> dict, string key, DateTime defaultValue)
        {
            object value;
            if (!dict.TryGetValue(key, out value))
                return defaultValue;

            if (value == null)
                return defaultValue;

            DateTime result;
            // Parsing follows the current culture's date formats.
            if (!DateTime.TryParse(value.ToString(), out result))
                return defaultValue;

            return result;
        }

        /// <summary>
        /// Proxy for AddRange since ObservableCollection doesn't support one.
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> col, List<T> toAdd)
        {
            // A null list adds nothing. Each item raises its own change notification.
            if (toAdd == null)
                return;

            for (int i = 0; i < toAdd.Count; i++)
                col.Add(toAdd[i]);
        }

        public static bool HasValue(this string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Wraps an HTML fragment in a page body set in the theme's font and text colour.
        /// </summary>
        public static string FormatHtml(this string html)
        {
            return string.Format("<html><head><style>body {{ font-family: {0}; color: {1}; }}</style></head><body>{2}</body></html>",
                Theme.Current.FontFamily, Theme.Current.TextColorHex, html);
        }

        public static Color Darken(this Color color, double amount)
        {
            return color.AddLuminosity(-amount);
        }
    }
}
