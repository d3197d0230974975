using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Core.Views
{
    /// <summary>
    /// An ImageGallery is a control that allows users to swipe between multiple images
    /// </summary>
    public class ImageGallery: View
    {
        /// <summary>
        /// SelectedIndex starts at 0 and binds two-way by default, so a selection made in the
        /// gallery flows back to the bound source. The other two properties bind one-way.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(propertyName: nameof(ItemsSource), returnType: typeof(IEnumerable<string>), declaringType: typeof(ImageGallery), defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(propertyName: nameof(ItemTemplate), returnType: typeof(DataTemplate), declaringType: typeof(ImageGallery), defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(propertyName: nameof(SelectedIndex), returnType: typeof(int), declaringType: typeof(ImageGallery), defaultBindingMode: BindingMode.TwoWay, defaultValue: 0);

        /// <summary>
        /// Gets or sets the images that should be displayed
        /// </summary>
        public IEnumerable<string> ItemsSource
        {
            get { return (IEnumerable<string>)GetValue(ItemsSourceProperty); }
            set
            {
                // These checks run only on direct property assignment. A binding writes through
                // ItemsSourceProperty and skips this setter.
                if (ItemsSource == value)
                    return;

                SetValue(ItemsSourceProperty, value);
                OnPropertyChanged(nameof(ItemsSource));
            }
        }

        /// <summary>
        /// Gets or sets the template for the items that should be used to display them
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set
            {
                if (ItemTemplate == value)
                    return;

                SetValue(ItemTemplateProperty, value);
                OnPropertyChanged(nameof(ItemTemplate));
            }
        }

        /// <summary>
        /// Gets or sets the index of the image that should be scrolled to and selected
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set
            {
                // No range check is made here. Any int, including a negative value or one past the
                // last item, is stored as given.
                if (SelectedIndex == value)
                    return;

                SetValue(SelectedIndexProperty, value);
                OnPropertyChanged(nameof(SelectedIndex));
            }
        }
    }
}
