/*
 * Lays out a message row with fixed positions: a read indicator at the far left, then title, date
 * and preview stacked in a column that starts 20 points in. The labels bind to Title, Subtitle and
 * Preview, and the indicator binds to MessageRead.
 */
using Xamarin.Forms;

namespace Core.Views
{
    /// <summary>
    /// A ViewCell that represents a message list item and contains a title, preview and timestamp
    /// </summary>
    public class MessageListViewCell : ViewCell
    {
        Label readIndicator;

        public MessageListViewCell()
        {
            var titleLabel = ViewExtensions.CreateLabel(null, "Title", Styles.ListTitleStyle, null);
            titleLabel.HeightRequest = 30;
            titleLabel.LineBreakMode = LineBreakMode.WordWrap;

            var previewLabel = ViewExtensions.CreateLabel(null, "Preview", Styles.SmallTextStyle, null);
            previewLabel.FontSize = 12;
            previewLabel.HeightRequest = 40;
			previewLabel.VerticalOptions = LayoutOptions.StartAndExpand;

			var dateLabel = ViewExtensions.CreateLabel(null, "Subtitle", Styles.SmallTextStyle, null);
			dateLabel.FontSize = 12;
            dateLabel.HeightRequest = 20;
			dateLabel.VerticalOptions = LayoutOptions.Start;

            var absoluteLayout = new AbsoluteLayout
            {
                Padding = new Thickness(5, 0, 0, 0)
            };

            // Get the total container width
            var containerWidth = App.Instance.ScreenSize.Width - 30;

            readIndicator = ViewExtensions.CreateIconLabel(Theme.Current.PrimaryColor, "FontAwesome", FontAwesome.Circle, null, null, 14);
            readIndicator.IsVisible = false;
            // Once a binding context is set, the indicator's visibility follows MessageRead
            // through the converter. The false set above only covers the time before that.
            readIndicator.SetBinding(VisualElement.IsVisibleProperty, "MessageRead", converter: new InverseBoolConverter());
            
            absoluteLayout.Children.Add(readIndicator, new Rectangle(2, 14, 14, 14));
            absoluteLayout.Children.Add(titleLabel, new Rectangle(20, 10, containerWidth, titleLabel.HeightRequest));
            // The vertical positions come from the label heights. The date starts at 30 + 5 = 35
            // and the preview at 30 + 20 = 50, so changing a HeightRequest moves every label
            // placed below it. Each label is as wide as the screen minus 30.
            absoluteLayout.Children.Add(dateLabel, new Rectangle(20, titleLabel.HeightRequest + 5, containerWidth, dateLabel.HeightRequest));
			absoluteLayout.Children.Add(previewLabel, new Rectangle(20, titleLabel.HeightRequest + dateLabel.HeightRequest, containerWidth, previewLabel.HeightRequest));

			View = absoluteLayout;
        }
    }
}
