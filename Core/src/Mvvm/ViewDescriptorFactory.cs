using Core.ViewModels;
using Core.Views;
using Glad.Api.Models;
using Xamarin.Forms;

namespace Core.Mvvm
{
    /// <summary>
    /// Builds the view for each kind of view descriptor.
    /// </summary>
    public static class ViewDescriptorFactory
    {
        /// <summary>
        /// path is the path the descriptor was loaded from; bindingContext is the page's view model,
        /// which a list's FilterPicker binds to.
        /// </summary>
        public static View CreateView(ViewDescriptor descriptor, string path, object bindingContext)
        {
            if (descriptor is ListViewDescriptor)
                return CreateListView((ListViewDescriptor)descriptor, bindingContext);

            if (descriptor is GalleryViewDescriptor)
            {
                var gallery = new GalleryViewModel((GalleryViewDescriptor)descriptor) { Path = path };
                return new ListView
                {
                    ItemsSource = gallery.Rows,
                    ItemTemplate = new DataTemplate(() => new GalleryViewCell(gallery)),
                    RowHeight = GalleryViewCell.GetHeight() + GalleryViewCell.Spacing,
                    SeparatorVisibility = SeparatorVisibility.None
                };
            }

            if (descriptor is WebViewDescriptor)
            {
                var web = (WebViewDescriptor)descriptor;
                return new WebContentView { BindingContext = new WebViewModel { Model = web, Path = path, Title = web.Title } };
            }

            return null;
        }

        static View CreateListView(ListViewDescriptor list, object bindingContext)
        {
            var listView = new ListView
            {
                ItemsSource = list.Items,
                ItemTemplate = new DataTemplate(typeof(MessageListViewCell)),
                RowHeight = 100
            };

            // Items with a path open that view's page on top of this one.
            listView.ItemTapped += async (sender, e) =>
            {
                var item = (ListItem)e.Item;
                if (item.Path.HasValue())
                    await App.Instance.NavigationPage.PushAsync(App.Instance.CreateViewPage(item.Path, item.Title));
            };

            if (list.Filters == null)
                return listView;

            return new StackLayout
            {
                Spacing = 0,
                Children = { new FilterPicker { BindingContext = bindingContext }, listView }
            };
        }
    }
}
