/*
 * A change to Url, through the bindable property's callback, and each set of Placeholder both call
 * UpdateSource, which recomputes Source.
 */
using System;
using Xamarin.Forms;

namespace Core.Views
{
    /// <summary>
    /// Shows the Placeholder file until Url has a value, then the image at Url.
    /// </summary>
    public class RemoteImage : Image
    {
        public static readonly BindableProperty UrlProperty =
            BindableProperty.Create("Url", typeof(string), typeof(RemoteImage), null, propertyChanged: (bindable, oldValue, newValue) => ((RemoteImage)bindable).UpdateSource());

        string placeholder;

        public string Url
        {
            get { return (string)GetValue(UrlProperty); }
            set { SetValue(UrlProperty, value); }
        }

        public string Placeholder
        {
            get { return placeholder; }
            set
            {
                placeholder = value;
                UpdateSource();
            }
        }

        void UpdateSource()
        {
            // When Url.HasValue() holds, Url wins over Placeholder; a string Placeholder becomes a
            // file ImageSource through Xamarin.Forms' implicit conversion, and a relative or
            // malformed Url makes new Uri throw.
            Source = Url.HasValue() ? ImageSource.FromUri(new Uri(Url)) : Placeholder;
        }
    }
}
