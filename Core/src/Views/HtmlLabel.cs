using Xamarin.Forms;

namespace Core.Views
{
    /// <summary>
    /// A label whose text is HTML; TextColorHex is the colour the platform renderer gives that HTML.
    /// </summary>
    public class HtmlLabel : Label
    {
        public static readonly BindableProperty TextColorHexProperty =
            BindableProperty.Create("TextColorHex", typeof(string), typeof(HtmlLabel), null);

        public string TextColorHex
        {
            get { return (string)GetValue(TextColorHexProperty); }
            set { SetValue(TextColorHexProperty, value); }
        }
    }
}
