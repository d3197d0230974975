using System.Windows.Input;

namespace Core.Models
{
    /// <summary>
    /// An entry of the side menu: a view path, a web address (IsWeb) or a command to run.
    /// </summary>
    public class MenuItemModel
    {
        public string Title { get; set; }
        public string Path { get; set; }
        public string PathTitle { get; set; }
        public bool IsWeb { get; set; }
        public bool IsMyStay { get; set; }
        public bool CloseMenu { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
    }
}
