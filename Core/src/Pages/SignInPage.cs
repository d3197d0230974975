/*
 * Builds the sign-in form in code. The entry, date picker and switch bind two-way to the view
 * model's Request, so edits go straight into the AuthRequest that SignInViewModel checks and
 * sends. The button runs SignInCommand, and the labels take their styles from the application
 * resources by key.
 */
using Core.Resx;
using Core.Views;
using Xamarin.Forms;

namespace Core.Pages
{
    /// <summary>
    /// The sign-in form, bound to a SignInViewModel: email, check-in date and the terms switch.
    /// </summary>
    public class SignInPage : BasePage
    {
        public SignInPage()
        {
            var email = new Entry { Keyboard = Keyboard.Email, Placeholder = Strings.EmailAddress };
            email.SetBinding(Entry.TextProperty, "Request.Username", BindingMode.TwoWay);

            var checkInDate = new DatePicker();
            // A DatePicker always holds a date, so the view model checks only the email and the
            // terms.
            checkInDate.SetBinding(DatePicker.DateProperty, "Request.CheckInDate", BindingMode.TwoWay);

            var terms = new Switch();
            terms.SetBinding(Switch.IsToggledProperty, "Request.TermsChecked", BindingMode.TwoWay);

            // The command is bound by path, so the button does nothing until the binding context
            // supplies SignInCommand.
            var signInButton = new ExtendedButton { Text = Strings.SignIn }.SetTapCommand("SignInCommand");

            // Labels made with a null binding path keep fixed text. Each style key must be present
            // in the application resources.
            Content = new StackLayout
            {
                Padding = 20,
                Spacing = 10,
                Children =
                {
                    ViewExtensions.CreateLabel(Strings.SignInInstructions, null, Styles.TextStyle, null),
                    ViewExtensions.CreateLabel(Strings.EmailAddress, null, Styles.SmallTextStyle, null),
                    email,
                    ViewExtensions.CreateLabel(Strings.CheckInDate, null, Styles.SmallTextStyle, null),
                    checkInDate,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { terms, ViewExtensions.CreateLabel(Strings.TermsOfServicePrefix + Strings.TermsOfService, null, Styles.SmallTextStyle, null) }
                    },
                    signInButton
                }
            };
        }
    }
}
