/*
 * Search screen: a search bar sits above a grid where an activity indicator and a content area
 * share one cell. Pressing search shows the indicator, hands the text to the SearchViewModel in
 * the binding context and runs its search. The view model's ViewFragmentDescriptor reaches this
 * page through the ViewDescriptor binding. The property-change override then turns each new
 * descriptor into a view, swaps it in and hides the indicator again.
 */
using System;
using Xamarin.Forms;
using Glad.Api.Models;
using Core.ViewModels;

namespace Core.Pages
{
    public class SearchPage : BasePage
    {
        Grid layout;
		ActivityIndicator indicator;
        ContentView content;
        SearchBar search;

        public SearchPage()
        {
            ShowHome = false;
			search = new SearchBar()
			{
				Placeholder = string.Empty,
				BackgroundColor = Theme.Current.LightBackgroundColor
			};
            Title = Core.Resx.Strings.Search;
            search.SearchButtonPressed += Search_SearchButtonPressed;

            var view = new StackLayout()
            {
                Padding = 0,
                Spacing = 0,
            };

            view.Children.Add(search);

            layout = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            view.Children.Add(layout);

			indicator = ViewExtensions.CreateActivityIndicator("IsBusy");
			indicator.IsVisible = false;

            content = new ContentView()
            {
                Padding = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            // Both are added with no row or column set, so the indicator and the results overlap
            // and only their visibility flags decide which one shows.
            layout.Children.Add(indicator);
            layout.Children.Add(content);

            this.Content = view;
            this.SetBinding(ViewDescriptorProperty, "ViewFragmentDescriptor");
        }

		protected override void OnAppearing()
		{
			base.OnAppearing();
			search.Focus();
		}

		async void Search_SearchButtonPressed(object sender, EventArgs e)
		{
			indicator.IsVisible = true;
			indicator.IsRunning = true;
			content.IsVisible = false;

			var searchBar = sender as SearchBar;
			// The binding context must be a SearchViewModel, or this cast throws.
			var viewModel = (SearchViewModel)this.BindingContext;
			viewModel.SearchValue = searchBar.Text;
			searchBar.Unfocus();
			await viewModel.ExecuteSearchKeywordCommand();
		}

		protected override void OnPropertyChanged(string propertyName)
		{
			base.OnPropertyChanged(propertyName);

			// Binding updates also land here, because they call SetValue directly and skip the
			// ViewDescriptor setter, so this branch is where search results get shown.
			if (ViewDescriptorProperty.PropertyName.Equals(propertyName))
			{
                var view = Core.Mvvm.ViewDescriptorFactory.CreateView(this.ViewDescriptor, string.Empty, null);

                content.Content = view;
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                content.IsVisible = true;
			}
		}

        public ViewDescriptor ViewDescriptor
		{
			get
			{
				return (ViewDescriptor)GetValue(ViewDescriptorProperty);
			}
			set
			{
                if ((ViewDescriptor)GetValue(ViewDescriptorProperty) == value)
					return;

                SetValue(ViewDescriptorProperty, value);

				OnPropertyChanged("ViewDescriptor");
			}
		}

        /// <summary>
        /// Flows one way, from the view model's ViewFragmentDescriptor to the page, and starts as
        /// null.
        /// </summary>
        public static readonly BindableProperty ViewDescriptorProperty = BindableProperty.Create("ViewDescriptor", typeof(ViewDescriptor), typeof(SearchPage), null, BindingMode.OneWay);
	}   
}
