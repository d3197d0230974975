using System;
using Core.Models;
using Core.ViewModels;
using Xamarin.Forms;

namespace Core.Pages
{
    /// <summary>
    /// The side menu: the MainViewModel's MenuItems, loaded when the menu first appears.
    /// MenuItemChanged runs with the item the guest chooses.
    /// </summary>
    public class SideMenuPage : BasePage
    {
        public SideMenuPage()
        {
            // A master page needs a title.
            Title = "Menu";
            IsRoot = true;

            var itemTemplate = new DataTemplate(typeof(TextCell));
            itemTemplate.SetBinding(TextCell.TextProperty, "Title");

            var list = new ListView { ItemTemplate = itemTemplate };
            list.SetBinding(ListView.ItemsSourceProperty, "MenuItems");
            list.ItemTapped += (sender, e) => MenuItemChanged?.Invoke((MenuItemModel)e.Item);

            Content = list;
        }

        public Action<MenuItemModel> MenuItemChanged { get; set; }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var viewModel = BindingContext as MainViewModel;
            if (viewModel != null && !viewModel.IsLoaded && !viewModel.IsBusy)
                await viewModel.LoadAsync();
        }
    }
}
