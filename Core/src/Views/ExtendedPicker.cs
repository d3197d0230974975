/*
 * Extends the string-only Picker with bindable ItemsSource and SelectedItem. A new ItemsSource is
 * copied into Items as ToString text. Choosing an entry sets SelectedItem to that text, and
 * setting SelectedItem moves SelectedIndex to the first entry with the same text. Because each
 * direction triggers the other, the equality check in the SelectedItem setter ends the loop.
 */
using System;
using System.Collections;
using Xamarin.Forms;

namespace Core.Views
{
    public class ExtendedPicker : Picker
    {
        public static BindableProperty ItemsSourceProperty =
            BindableProperty.Create<ExtendedPicker, IEnumerable>(o => o.ItemsSource, null, BindingMode.OneWay, null, OnItemsSourceChanged, null, null, null);

        public ExtendedPicker() : base()
        {
            this.SelectedIndexChanged += OnSelectedIndexChanged;
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set
            {
                if (ItemsSource == value)
                    return;

                SetValue(ItemsSourceProperty, value);
                OnPropertyChanged("ItemsSource");
            }
        }

        public static BindableProperty SelectedItemProperty =
            BindableProperty.Create<ExtendedPicker, object>(o => o.SelectedItem, null, BindingMode.OneWay, null, OnSelectedItemChanged, null, null, null);

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set
            {
                if (object.Equals(SelectedItem, value))
                    return;

                SetValue(SelectedItemProperty, value);
                OnPropertyChanged("SelectedItem");
            }
        }

        private static void OnItemsSourceChanged(BindableObject bindable, IEnumerable oldvalue, IEnumerable newvalue)
        {
            var control = bindable as ExtendedPicker;
            // Items is rebuilt from scratch on every change, and a null source leaves the picker
            // empty.
            control.Items.Clear();
            if (newvalue != null)
            {
                foreach (var item in newvalue)
                {
                    // Only text is kept. For a source of 1, 2, 3 the entries are "1", "2", "3",
                    // and picking index 1 gives SelectedItem "2" as a string, not the number 2.
                    control.Items.Add(item.ToString());
                }
            }
        }

        private void OnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            // An index of -1, meaning nothing is chosen, or any index past the end clears
            // SelectedItem.
            if (SelectedIndex < 0 || SelectedIndex > this.Items.Count - 1)
            {
                SelectedItem = null;
            }
            else
            {
                SelectedItem = this.Items[this.SelectedIndex];
            }
        }

        private static void OnSelectedItemChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as ExtendedPicker;
            // A null value leaves the current index as it is. Text not found in Items makes
            // IndexOf return -1, which clears the choice.
            if (newvalue != null)
            {
                control.SelectedIndex = control.Items.IndexOf(newvalue.ToString());
            }
        }
    }
}
