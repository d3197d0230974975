/*
 * Loads the side menu items from the back end into MenuItems, which SideMenuPage binds to, and
 * builds pages for web menu entries. LoadAsync sets IsBusy during the request and sets IsLoaded
 * only on success. A failure goes to the base error handling, which clears IsBusy, so
 * SideMenuPage's check lets a later appearance try again.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Core.Data;
using Core.Models;
using Core.Pages;
using Core.Views;
using Glad.Api.Models;
using Refit;
using Xamarin.Forms;

namespace Core.ViewModels
{
    /// <summary>
    /// The main page's model: the side menu's items, loaded from the back end.
    /// </summary>
    public class MainViewModel : ViewModel
    {
        public MainViewModel()
        {
            MenuItems = new ObservableCollection<MenuItemModel>();
        }

        public ObservableCollection<MenuItemModel> MenuItems { get; private set; }

        public async Task LoadAsync()
        {
            try
            {
                IsBusy = true;
                MenuItems.AddRange(await new ApiServiceClient().GetMenu());
                IsBusy = false;
                IsLoaded = true;
            }
            catch (ApiException aex)
            {
                // "menu" labels the alert text, for example "menu: 401 Unauthorized".
                HandleApiException(aex, "menu");
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// A page showing the web page at path.
        /// </summary>
        public Page CreateWebPage(string path, string title)
        {
            // The address serves as both the descriptor's Url and the model's Path, and Html stays
            // null.
            var webViewModel = new WebViewModel { Model = new WebViewDescriptor { Title = title, Url = path }, Path = path, Title = title };
            // One model is the binding context of both the page and its content view.
            return new BasePage { BindingContext = webViewModel, Content = new WebContentView { BindingContext = webViewModel } };
        }
    }
}
