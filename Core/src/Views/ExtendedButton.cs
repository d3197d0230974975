using Xamarin.Forms;

namespace Core.Views
{
    /// <summary>
    /// A button with rounded corners; Theme registers its implicit style.
    /// </summary>
    public class ExtendedButton : Button
    {
    }
}
