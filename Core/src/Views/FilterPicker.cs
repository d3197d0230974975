/*
 * One picker row for a filter: an ExtendedPicker with a caret icon over it, bound to a Filter
 * object in the binding context. The bound paths match FilterViewModel's Title, Items,
 * SelectedItem and HasItems. SelectedItem is two-way, so a choice flows back into the view model,
 * which then resolves the matching filter group. The whole row is hidden when there are no items.
 */
using Xamarin.Forms;

namespace Core.Views
{
    public class FilterPicker : ContentView
    {
        public FilterPicker()
        {
            var grid = new Grid()
            {
                Padding = new Thickness(0, 4)
            };

            grid.ColumnDefinitions.Add(new ColumnDefinition());
            // The fixed 20-unit column matches the 20-point caret icon.
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = 20 });
            grid.RowDefinitions.Add(new RowDefinition() { Height = 40 });

            this.Padding = new Thickness(0, 0);

            var picker = new ExtendedPicker()
            {
                BackgroundColor = Color.White,
            };

            picker.SetBinding(Picker.TitleProperty, "Filter.Title");
            picker.SetBinding(ExtendedPicker.ItemsSourceProperty, "Filter.Items");
            picker.SetBinding(ExtendedPicker.SelectedItemProperty, "Filter.SelectedItem", BindingMode.TwoWay);

            picker.HorizontalOptions = LayoutOptions.FillAndExpand;

            grid.AddView(picker, 0, 0, 2, 0);


            var arrow = ViewExtensions.CreateIconLabel(
            Theme.Current.DarkTextColor,
                "FontAwesome",
                FontAwesome.CaretDown,
                            null, null, size: 20);

            arrow.VerticalOptions = LayoutOptions.CenterAndExpand;
            // Lets taps on the caret pass through to the picker underneath.
            arrow.InputTransparent = true;

            grid.AddView(arrow, 0, 1, 0, 0);

            this.SetBinding(VisualElement.IsVisibleProperty, "Filter.HasItems");

            this.Content = grid;
        }

    }
}
