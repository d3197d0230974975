/*
 * Shows a WebViewModel's content in a web view, with an activity indicator in the same grid cell.
 * The source is chosen each time the binding context changes: inline HTML when the model has any,
 * otherwise its URL. The indicator starts running and is stopped when a navigation completes, so
 * it covers the first load.
 */
using Xamarin.Forms;
using Core.ViewModels;

namespace Core.Views
{
    public class WebContentView : BaseView
    {
        private WebView webView;
        private ActivityIndicator indicator;

        public WebContentView() : base()
        {
            var layout = new Grid
            {
                Padding = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };


            webView = new WebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            webView.Navigating += OnNavigating;
            webView.Navigated += OnNavigated;

            layout.Children.Add(webView);

            // Added after the web view, so it is drawn on top of it.
            indicator = ViewExtensions.CreateActivityIndicator("IsBusy");
            indicator.IsEnabled = true;
            indicator.IsRunning = true;

            layout.Children.Add(indicator);

            this.Padding = 0;

            this.Content = layout;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any context that is not a WebViewModel, null too, leaves the source as it is.
            var viewModel = this.BindingContext as WebViewModel;
            if (viewModel == null)
                return;
            // HTML takes priority over the URL, and it goes through FormatHtml before loading.
            if(viewModel.Model.Html.HasValue())
            {
                webView.Source = new HtmlWebViewSource
                {
                    Html = viewModel.Model.Html.FormatHtml()
                };
            }
            else
            {
                webView.Source = new UrlWebViewSource
                {
                    Url = viewModel.Model.Url
                };
            }
        }

        void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            // Navigated also fires for failed, cancelled or timed-out loads, so the indicator
            // stops in every case.
            indicator.IsEnabled = false;
            indicator.IsRunning = false;
        }

        void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
        }
    }
}
