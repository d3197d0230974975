using Xamarin.Forms;

namespace Core.Controls
{
    /// <summary>
    /// A button without a platform border or shadow; the platform renderers style it.
    /// </summary>
    public class FlatButton : Button
    {
    }
}
