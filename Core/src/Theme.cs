/*
 * Picks a colour theme by name, applies overrides to it, and turns its colours and fonts into
 * application-wide label and button styles. Theme.Set must run before any page is built, because
 * BasePage and SplashPage read Theme.Current directly and pages look styles up by key in the
 * application resources. Each named theme is a BaseTheme subclass that sets the navigation colours
 * and derives the button, action-text and icon colours from them. Styles are chained with BasedOn,
 * so a setter added to labelStyle reaches every style built on it.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Core
{
    public class Theme
    {
        /// <summary>
        /// Global and settable from anywhere; it is null until Set runs.
        /// </summary>
        public static BaseTheme Current { get; set; }
    
        /// <summary>
        /// Names match exactly, so "Blue" or any unknown name falls to default and gives the blue
        /// theme, and a null name also takes the default branch. Overrides are applied before the
        /// styles are built, so overridden colours and fonts are the ones baked into the styles.
        /// </summary>
        public static void Set(string theme, IDictionary<string, object> overrides)
        {
            switch (theme) {
                case "blue":
                case "default":
                    Current = new BlueTheme();
                    break;

                case "green":
                    Current = new GreenTheme();
                    break;

                case "silver":
                    Current = new SilverTheme();
                    break;

                case "tan":
                    Current = new TanTheme();
                    break;

                case "red":
                    Current = new RedTheme();
                    break;

                default:
                    Current = new BlueTheme();
                    break;
            }

            Current.ApplyOverrides(overrides);
            SetupStyles();
        }

        /// <summary>
        /// Each Setter takes the value Current holds at this moment, so changing a theme property
        /// later does not alter the registered styles.
        /// </summary>
        static void SetupStyles()
        {
            // Base of most label styles: theme text colour and theme font.
            var labelStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = Current.TextColor},
                    new Setter { Property = Label.FontFamilyProperty, Value = Current.FontFamily }
                }
            };

            var textStyle = new Style(typeof(Label))
            {
                BasedOn = labelStyle,
                Setters =
                {
                    new Setter {Property = Label.FontSizeProperty, Value = 15},
                }
            };

            var smallTextStyle = new Style(typeof(Label))
            {
                BasedOn = labelStyle,
                Setters =
                {
                    new Setter {Property = Label.FontSizeProperty, Value = 13},
                }
            };

            // Inherits through smallTextStyle and labelStyle, giving size 13 and the theme font,
            // with gray overriding labelStyle's colour.
            var smallGrayTextStyle = new Style(typeof(Label))
            {
                BasedOn = smallTextStyle,
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = Color.Gray},
                }
            };

            var headlineStyle = new Style(typeof(Label))
            {
                BasedOn = labelStyle,
                Setters =
                {
                    new Setter {Property = Label.FontSizeProperty, Value = 24},
                }
            };

            // Repeats labelStyle's font setter with the same value, so the result is the same as
            // inheriting it.
            var titleTextStyle = new Style(typeof(Label))
            {
                BasedOn = labelStyle,
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = Current.DarkTextColor},
                    new Setter {Property = Label.FontSizeProperty, Value = 22},
                    new Setter { Property = Label.FontFamilyProperty, Value = Current.FontFamily }
                }
            };

            var sectionTitleStyle = new Style(typeof(Label))
            {
                BasedOn = labelStyle,
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = Current.DarkTextColor},
                    new Setter {Property = Label.FontSizeProperty, Value = 18},
                    new Setter { Property = Label.FontFamilyProperty, Value = Current.FontFamily }
                }
            };

            // Same setters as sectionTitleStyle, but registered under its own key, listTitleStyle,
            // with a lower-case first letter.
            var listTitleStyle = new Style(typeof(Label))
            {
                BasedOn = labelStyle,
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = Current.DarkTextColor},
                    new Setter {Property = Label.FontSizeProperty, Value = 18},
                    new Setter { Property = Label.FontFamilyProperty, Value = Current.FontFamily }
                }
            };

            // Takes size 22 and the dark text colour from titleTextStyle and swaps only the font,
            // for the medium weight.
            var titleTextBoldStyle = new Style(typeof(Label))
            {
                BasedOn = titleTextStyle,
                Setters =
                {
                    new Setter {Property = Label.FontFamilyProperty, Value = Current.FontFamilyMedium},
                }
            };

            // Replaces size, colour and font, which are every property titleTextStyle and
            // labelStyle set, so the inheritance changes nothing visible here.
            var menuTitleStyle = new Style(typeof(Label))
            {
                BasedOn = titleTextStyle,
                Setters =
                {
                    new Setter {Property = Label.FontSizeProperty, Value = 20},
                    new Setter {Property = Label.TextColorProperty, Value = Color.White},
                    new Setter { Property = Label.FontFamilyProperty, Value = Current.FontFamily }
                }
            };

            var menuTitleBoldStyle = new Style(typeof(Label))
            {
                BasedOn = titleTextStyle,
                Setters =
                {
                    new Setter {Property = Label.FontSizeProperty, Value = 20},
                    new Setter {Property = Label.TextColorProperty, Value = Color.White},
                    new Setter { Property = Label.FontFamilyProperty, Value = Current.FontFamilyMedium }
                }
            };

            // Has no BasedOn and carries only these three setters; as an explicit style it also
            // takes the place of the implicit label style on any label that uses it.
            var tabSelectedTextStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter {Property = Label.FontSizeProperty, Value = 15},
                    new Setter {Property = Label.TextColorProperty, Value = Color.White},
                    new Setter { Property = Label.FontFamilyProperty, Value = Current.FontFamily }
                }
            };

            // Besides the text properties it sets layout options, so labels using it centre
            // vertically and fill horizontally.
            var actionTextStyle = new Style(typeof(Label))
            {
                BasedOn = labelStyle,
                Setters =
                {
                    new Setter {Property = Label.FontSizeProperty, Value = 15},
                    new Setter {Property = Label.TextColorProperty, Value = Current.ActionTextColor},
                    new Setter {Property = Label.FontAttributesProperty, Value = FontAttributes.Bold},
                    new Setter {Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter {Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand}
                }
            };

            // Targets HtmlLabel and also passes the theme's text colour as a hex string through
            // TextColorHexProperty.
            var htmlStyle = new Style(typeof(Views.HtmlLabel))
            {
                BasedOn = labelStyle,
                Setters =
                {
                    new Setter {Property = Label.FontSizeProperty, Value = 15},
                    new Setter { Property = Label.FontFamilyProperty, Value = Current.FontFamily },
                    new Setter {Property = Views.HtmlLabel.TextColorHexProperty, Value = Current.TextColorHex}
                }
            };

            // Device.OnPlatform(48, 56, 44) gives a height of 48 on iOS, 56 on Android and 44 on
            // Windows Phone; apart from corner radius 4, this matches buttonStyle.
            var extendedButtonStyle = new Style(typeof(Views.ExtendedButton))
            {
                Setters =
                {
                    new Setter {Property = VisualElement.HeightRequestProperty, Value = Device.OnPlatform (48, 56, 44)},
                    new Setter {Property = Button.TextColorProperty, Value = Color.White},
                    new Setter {Property = Button.FontSizeProperty, Value = 18},
                    new Setter {Property = Button.FontFamilyProperty, Value = Current.FontFamilyMedium},
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = Current.ButtonPrimaryColor},
                    new Setter {Property = Button.BorderRadiusProperty, Value = 4}
                }
            };

            // Square corners (radius 0); the base for the secondary and bordered button styles.
            var buttonStyle = new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter {Property = VisualElement.HeightRequestProperty, Value = Device.OnPlatform (48, 56, 44)},
                    new Setter {Property = Button.TextColorProperty, Value = Color.White},
                    new Setter {Property = Button.FontSizeProperty, Value = 18},
                    new Setter {Property = Button.FontFamilyProperty, Value = Current.FontFamilyMedium},
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = Current.ButtonPrimaryColor},
                    new Setter {Property = Button.BorderRadiusProperty, Value = 0}
                }
            };

            // Keeps height, font size and font from buttonStyle and swaps only the text and
            // background colours.
            var buttonSecondaryStyle = new Style(typeof(Button))
            {
                BasedOn = buttonStyle,
                Setters =
                {
                    new Setter {Property = Button.TextColorProperty, Value = Current.ButtonSecondaryTextColor},
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = Current.ButtonSecondaryColor}
                }
            };

            var textButtonStyle = new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter {Property = Button.TextColorProperty, Value = Color.White},
                    new Setter {Property = Button.FontSizeProperty, Value = 18},
                    new Setter {Property = Button.FontFamilyProperty, Value = Current.FontFamily},
                    new Setter {Property = VisualElement.HeightRequestProperty, Value = 44},
                }
            };

            // Transparent, with no border and a minimum height of 18, so it shows as bold
            // action-coloured text rather than a filled button.
            var actionButtonStyle = new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter {Property = Button.FontSizeProperty, Value = 14},
                    new Setter {Property = VisualElement.MinimumHeightRequestProperty, Value = 18},
                    new Setter {Property = Button.TextColorProperty, Value = Current.ActionTextColor},
                    new Setter {Property = Button.FontFamilyProperty, Value = Current.FontFamily},
                    new Setter {Property = Button.FontAttributesProperty, Value = FontAttributes.Bold},
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter {Property = Button.BorderWidthProperty, Value = 0}
                }
            };

            // Keeps the platform height and font from buttonStyle; the primary colour moves to the
            // text, the secondary colour becomes a 1-unit border, and corners are rounded to 4.
            var borderedButtonStyle = new Style(typeof(Button))
            {
                BasedOn = buttonStyle,
                Setters =
                {
                    new Setter {Property = Button.TextColorProperty, Value = Current.ButtonPrimaryColor},
                    new Setter {Property = Button.BorderColorProperty, Value = Current.ButtonSecondaryColor},
                    new Setter {Property = Button.BorderWidthProperty, Value = 1},
                    new Setter {Property = Button.BorderRadiusProperty, Value = 4},
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = Current.BorderedButtonBackgroundColor}
                }
            };

            // Add with a Style and no key registers an implicit style for its target type, so
            // every Label gets labelStyle unless it names another style; implicit styles match
            // only the exact type by default.
            App.Current.Resources.Add(labelStyle);
            // Keyed styles apply only when looked up by name, for example
            // BasePage.GetStyle("TextStyle"); ResourceDictionary.Add throws when the key is
            // already present.
            App.Current.Resources.Add("TextStyle", textStyle);
            App.Current.Resources.Add("SmallTextStyle", smallTextStyle);
            App.Current.Resources.Add("HeadlineStyle", headlineStyle);
            App.Current.Resources.Add("TitleTextStyle", titleTextStyle);
            App.Current.Resources.Add("MenuTitleStyle", menuTitleStyle);
            App.Current.Resources.Add("MenuTitleBoldStyle", menuTitleBoldStyle);
            App.Current.Resources.Add("TabSelectedTextStyle", tabSelectedTextStyle);
            App.Current.Resources.Add("ActionTextStyle", actionTextStyle);
            App.Current.Resources.Add("HtmlTextStyle", htmlStyle);
            App.Current.Resources.Add("TitleTextBoldStyle", titleTextBoldStyle);
            App.Current.Resources.Add("SmallGrayTextStyle", smallGrayTextStyle);
            App.Current.Resources.Add("SectionTitleStyle", sectionTitleStyle);
            App.Current.Resources.Add("listTitleStyle", listTitleStyle);

            App.Current.Resources.Add(buttonStyle);
            // ExtendedButton gets its own implicit style because the implicit Button style does
            // not reach other types by default.
            App.Current.Resources.Add(extendedButtonStyle);
            App.Current.Resources.Add("SecondaryButtonStyle", buttonSecondaryStyle);
            App.Current.Resources.Add("TextButtonStyle", textButtonStyle);
            App.Current.Resources.Add("ActionButtonStyle", actionButtonStyle);
            App.Current.Resources.Add("BorderedButtonStyle", borderedButtonStyle);
        }
    }

    /// <summary>
    /// Each theme sets the two navigation colours and reuses NavigationBgColor for
    /// ButtonPrimaryColor and ActionTextColor; any value not assigned here keeps what BaseTheme
    /// gives it.
    /// </summary>
    public class BlueTheme : BaseTheme
    {
        public BlueTheme()
        {
            NavigationBgColor = Color.FromHex("#2663b4");
            SecondaryNavigationBgColor = Color.FromHex("#2a6ebb");
            // Must follow the NavigationBgColor assignment, because it copies that value; placed
            // earlier, it would copy the value BaseTheme left there.
            ButtonPrimaryColor = NavigationBgColor;
            IconColor = Color.FromHex("#2c5481");
            ActionTextColor = NavigationBgColor;
        }
    }

    public class GreenTheme : BaseTheme
    {
        public GreenTheme()
        {
            NavigationBgColor = Color.FromHex("#6dad50");
            SecondaryNavigationBgColor = Color.FromHex("#86bc69");
            ButtonPrimaryColor = NavigationBgColor;
            ActionTextColor = NavigationBgColor;
            // Unlike BlueTheme, IconColor here follows NavigationBgColor as well.
            IconColor = NavigationBgColor;
        }
    }

    public class SilverTheme : BaseTheme
    {
        public SilverTheme()
        {
            NavigationBgColor = Color.FromHex("#5c5c5c");
            SecondaryNavigationBgColor = Color.FromHex("#404040");
            ButtonPrimaryColor = NavigationBgColor;
            ActionTextColor = NavigationBgColor;
            IconColor = NavigationBgColor;
        }
    }

    public class TanTheme : BaseTheme
    {
        public TanTheme()
        {
            NavigationBgColor = Color.FromHex("#b2a794");
            // Tan and red use the same SecondaryNavigationBgColor as silver and keep a separate
            // IconColor.
            SecondaryNavigationBgColor = Color.FromHex("#404040");
            ButtonPrimaryColor = NavigationBgColor;
            ActionTextColor = NavigationBgColor;
            IconColor = Color.FromHex("#aa946d");
        }
    }

    public class RedTheme : BaseTheme
    {
        public RedTheme()
        {
            NavigationBgColor = Color.FromHex("#eb5651");
            SecondaryNavigationBgColor = Color.FromHex("#404040");
            ButtonPrimaryColor = NavigationBgColor;
            ActionTextColor = NavigationBgColor;
            IconColor = Color.FromHex("#676767");
        }
    }
}
