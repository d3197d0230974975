/*
 * A ContentView subclass that adds no members of its own.
 */
using Xamarin.Forms;

namespace Core.Views
{
    public class BaseView : ContentView
    {
    }
}
