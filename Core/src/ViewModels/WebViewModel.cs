/*
 * Holds a WebViewDescriptor in Model and adds nothing else to ViewModel.
 */
using Glad.Api.Models;

namespace Core.ViewModels
{
    public class WebViewModel : ViewModel
    {
        public WebViewDescriptor Model { get; set; }
    }
}
