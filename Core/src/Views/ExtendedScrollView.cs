using Xamarin.Forms;

namespace Core.Views
{
    /// <summary>
    /// An extended Xamarin.Forms ScrollView implementation that adds more functionality to the control
    /// </summary>
    public class ExtendedScrollView : ScrollView
    {
        /// <summary>
        /// BindableProperty for the DisableBounce property
        /// </summary>
        public static readonly BindableProperty DisableBounceProperty = BindableProperty.Create(propertyName: nameof(DisableBounce), returnType: typeof(bool), declaringType: typeof(ExtendedScrollView), defaultBindingMode: BindingMode.OneWay, defaultValue: false);

        /// <summary>
        /// Gets or sets a value indicating whether bouncing of the ScrollView is disabled
        /// </summary>
        public bool DisableBounce
        {
            // This class only stores the flag, which defaults to false, so bouncing stays on
            // unless it is set.
            get { return (bool)GetValue(DisableBounceProperty); }
            set
            {
                // A binding writes through DisableBounceProperty and never reaches this equality
                // check.
                if (DisableBounce == value)
                    return;

                SetValue(DisableBounceProperty, value);
                OnPropertyChanged(nameof(DisableBounce));
            }
        }
    }
}
