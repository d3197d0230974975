namespace Core.Pages
{
    /// <summary>
    /// A page shown modally over the navigation stack.
    /// </summary>
    public class ModalPage : BasePage
    {
    }
}
