using Core.ViewModels;
using Glad.Api.Models;
using Xamarin.Forms;

namespace Core.Pages
{
    /// <summary>
    /// Shows the view its model loads at Path, with a spinner while it loads. The view is rebuilt
    /// whenever ViewDescriptor changes.
    /// </summary>
    public class ViewPage : BasePage
    {
        public static readonly BindableProperty ViewDescriptorProperty = BindableProperty.Create("ViewDescriptor", typeof(ViewDescriptor), typeof(ViewPage), null, BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) => ((ViewPage)bindable).ShowView());

        ContentView content;

        public ViewPage()
        {
            content = new ContentView
            {
                Padding = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            var layout = new Grid();
            layout.Children.Add(content);
            layout.Children.Add(ViewExtensions.CreateActivityIndicator("IsBusy"));
            Content = layout;

            this.SetBinding(ViewDescriptorProperty, "ViewFragmentDescriptor");
        }

        public ViewDescriptor ViewDescriptor
        {
            get { return (ViewDescriptor)GetValue(ViewDescriptorProperty); }
            set { SetValue(ViewDescriptorProperty, value); }
        }

        /// <summary>
        /// Loads on the first appearance, and again on a later one while no load has succeeded.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var viewModel = BindingContext as ViewModel<ViewDescriptor>;
            if (viewModel != null && !viewModel.IsLoaded && !viewModel.IsBusy)
                await viewModel.LoadAsync();
        }

        void ShowView()
        {
            content.Content = Mvvm.ViewDescriptorFactory.CreateView(ViewDescriptor, (BindingContext as ViewModel)?.Path, BindingContext);
        }
    }
}
