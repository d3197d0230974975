/*
 * Builds a list cell that shows two square thumbnails side by side, bound to a row's Item1 and
 * Item2. Tapping either image runs ItemSelectedCommand from the parent binding context and passes
 * that column's item, so the list's owner handles selection rather than the row.
 */
using Xamarin.Forms;

namespace Core.Views
{
    public class GalleryViewCell : ViewCell
    {
        /// <summary>
        /// The spacing between the two columns displayed in the list
        /// </summary>
        public const int Spacing = 10;

        /// <summary>
        /// Initializes a new instance of the <see cref="Core.Views.GalleryViewCell"/> class.
        /// </summary>
        /// <param name="parentBindingContext">Parent binding context.</param>
        public GalleryViewCell(object parentBindingContext)
        {
            // The cell height and each image's width and height use the same value, so both
            // thumbnails are square.
            int size = GetHeight();
            Height = size;
            RemoteImage imageLeft = new RemoteImage
            {
                HeightRequest = size,
                WidthRequest = size,
                Aspect = Aspect.AspectFill,
                Placeholder = "placeholder.png"
            };

            imageLeft.SetBinding(RemoteImage.UrlProperty, "Item1.Thumbnail");
            var imageLeftTapGestureRecognizer = new TapGestureRecognizer();
            // The command binding's source is the parent binding context, because the row view
            // model has no ItemSelectedCommand. The parameter binding below stays on the row, so
            // each tap passes its own column's item.
            imageLeftTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ItemSelectedCommand", BindingMode.Default, null, null, null, parentBindingContext));
            imageLeftTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item1");
            imageLeft.GestureRecognizers.Add(imageLeftTapGestureRecognizer);

            RemoteImage imageRight = new RemoteImage
            {
                HeightRequest = size,
                WidthRequest = size,
                Aspect = Aspect.AspectFill,
                Placeholder = "placeholder.png"
            };

            imageRight.SetBinding(RemoteImage.UrlProperty, "Item2.Thumbnail");
            var imageRightTapGestureRecognizer = new TapGestureRecognizer();
            imageRightTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ItemSelectedCommand", BindingMode.Default, null, null, null, parentBindingContext));
            imageRightTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item2");
            imageRight.GestureRecognizers.Add(imageRightTapGestureRecognizer);

            // The left padding, right padding and the gap between the images all equal Spacing,
            // which is what the 30 in GetHeight accounts for. Changing Spacing without changing
            // GetHeight makes the two images no longer fill the width evenly.
            StackLayout mainLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = Spacing,
                Padding = new Thickness(Spacing, Spacing, Spacing, 0)
            };

            mainLayout.Children.Add(imageLeft);
            mainLayout.Children.Add(imageRight);

            View = mainLayout;
        }

        /// <summary>
        /// Gets the height that should be used for each image in the cell
        /// </summary>
        public static int GetHeight()
        {
            // Subtracts the three 10-point gaps (left padding, middle spacing, right padding) and
            // halves the rest. On a 375-wide screen this gives (375 − 30) / 2 = 172.5, which the
            // cast truncates to 172.
            return (int)((App.Instance.ScreenSize.Width - 30) / 2);
        }
    }
}
