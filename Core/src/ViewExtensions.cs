/*
 * Builders for indicators, labels and grid placement. The one-argument indicator overload reads
 * Theme.Current when it is called, so the theme must be set before pages are built; App's
 * constructor sets it first. Labels take an optional style key and binding path. AddView and
 * SetTapCommand return their argument, so calls can be chained.
 */
using Xamarin.Forms;

namespace Core
{
    /// <summary>
    /// Builders for the views that pages and cells share.
    /// </summary>
    public static class ViewExtensions
    {
        /// <summary>
        /// The color is read once, so a later theme change does not recolor an existing indicator.
        /// </summary>
        public static ActivityIndicator CreateActivityIndicator(string isRunningPath)
        {
            return CreateActivityIndicator(Theme.Current.PrimaryColor, isRunningPath);
        }

        public static ActivityIndicator CreateActivityIndicator(Color color, string isRunningPath)
        {
            var indicator = new ActivityIndicator { Color = color };
            // The path resolves against the binding context, for example "IsBusy" on a view model.
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, isRunningPath);
            return indicator;
        }

        public static Label CreateLabel(string text, string bindingPath, string styleKey, IValueConverter converter)
        {
            // The fixed text shows until a binding, if one is given, supplies a value from the
            // context.
            var label = new Label { Text = text };
            if (styleKey != null)
                label.Style = (Style)Application.Current.Resources[styleKey];
            if (bindingPath != null)
                label.SetBinding(Label.TextProperty, bindingPath, converter: converter);
            return label;
        }

        public static Label CreateIconLabel(Color color, string fontFamily, string icon, string bindingPath, string styleKey, double size)
        {
            var label = CreateLabel(icon, bindingPath, styleKey, null);
            // These are set after the style, so they take precedence over the style's values.
            label.TextColor = color;
            label.FontFamily = fontFamily;
            label.FontSize = size;
            return label;
        }

        /// <summary>
        /// A span of 0 leaves the view in one cell. Returns the grid, so calls can be chained.
        /// </summary>
        public static Grid AddView(this Grid grid, View view, int row, int column, int columnSpan = 0, int rowSpan = 0)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            // A span of 0 or less is ignored and the default of one stays. For example, AddView(v,
            // 1, 0, 2) fills row 1, columns 0 and 1.
            if (columnSpan > 0)
                Grid.SetColumnSpan(view, columnSpan);
            if (rowSpan > 0)
                Grid.SetRowSpan(view, rowSpan);
            grid.Children.Add(view);
            return grid;
        }

        public static T SetTapCommand<T>(this T button, string commandPath) where T : Button
        {
            button.SetBinding(Button.CommandProperty, commandPath);
            return button;
        }
    }
}
