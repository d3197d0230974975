/*
 * Holds the default colors and the system font family, and lets a config replace any of them by
 * property name. The constructor sets the defaults, and ApplyOverrides then writes over them
 * through reflection. Styles holds the keys under which labels look up their styles in the
 * application resources.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Core
{
	public class BaseTheme
	{
		public BaseTheme()
		{
			// TextColor is computed from TextColorHex here, once. An override of TextColorHex
			// alone does not change TextColor.
			TextColorHex = "#5c6368";
			TextColor = Color.FromHex(TextColorHex);
			IconColor = Color.FromHex("#999999");
			NavigationTextColor = Color.White;
			DarkTextColor = Color.FromHex("#333333");
			BackgroundColor = Color.White;
			ButtonPrimaryColor = Color.FromHex("#2663b4");
			ButtonSecondaryColor = Color.FromHex("#d4d4d4");
			PrimaryColor = Color.FromHex("#2a6ebb");
			SecondaryColor = Color.FromHex("#1a459d");
			TertiaryColor = Color.FromHex("#2a6ebb");
			BorderColor = Color.FromRgba(0, 0, 0, 0.12);
			LightBackgroundColor = Color.FromHex("#F4F4F4");
			BottomBarBackgroundColor = Color.FromHex("#F1F1F1");
			DarkBorderColor = Color.FromHex("#CCCCCC");
			BorderedButtonBackgroundColor = Color.FromHex("#F4F4F4");
			StarSelectedColor = Color.FromHex("#FCD621");
			StarUnselectedColor = Color.FromHex("#D4D4D4");
			// Only the family of this font is kept. FontSize is never set here, so it stays 0
			// unless an override sets it.
			var font = Font.SystemFontOfSize(15);
			FontFamily = font.FontFamily;
			// These two copy the Color values as they are at this point. Overriding PrimaryColor
			// or TextColor later does not change them.
			ButtonSecondaryTextColor = PrimaryColor;
			IconColorDark = TextColor;
			SplashTextColor = Color.White;
		}

		/// <summary>
		/// Looks up each key as a public property of the runtime type, so subclass properties count
		/// as well. Unknown names are skipped. A value whose type does not fit the property makes
		/// SetValue throw. For example, {"PrimaryColor": Color.Red} changes PrimaryColor only. The
		/// dictionary must not be null.
		/// </summary>
		public void ApplyOverrides(IDictionary<string, object> propertyValues)
		{
			var type = GetType();
			foreach (var propertyValue in propertyValues)
			{
				var property = type.GetRuntimeProperty(propertyValue.Key);
				if (property != null)
				{
					property.SetValue(this, propertyValue.Value);
				}
			}
		}

		public Color IconColor { get; set; }

		/// Used for borders elsewhere.
		public Color BorderColor { get; set; }

		/// Used for navigation bar background color.
		public Color NavigationBgColor { get; set; }

		/// <summary>
		/// The constructor gives no default to this property, nor to ActionTextColor, so both keep
		/// the default Color unless overridden.
		/// </summary>
		public Color SecondaryNavigationBgColor { get; set; }

		public Color PrimaryColor { get; set; }

		public Color SecondaryColor { get; set; }

		public Color ButtonPrimaryColor { get; set; }

		public Color ButtonSecondaryColor { get; set; }

		public Color ButtonSecondaryTextColor { get; set; }

		public Color ActionTextColor { get; set; }

		public Color TertiaryColor { get; set; }

		public Color TextColor { get; set; }

		public string TextColorHex { get; set; }

		public Color DarkTextColor { get; set; }

		// Used for text on navigation bars
		public Color NavigationTextColor { get; set; }

		public Color BackgroundColor { get; set; }

		public string FontFamily { get; set; }

		/// <summary>
		/// FontFamilyBold and FontFamilyMedium stay null unless an override sets them.
		/// </summary>
		public string FontFamilyBold { get; set; }

		public string FontFamilyMedium { get; set; }

		public int FontSize { get; set; }

		public Color LightBackgroundColor { get; set; }

		public Color BottomBarBackgroundColor { get; set; }

		public Color DarkBorderColor { get; set; }

		public Color BorderedButtonBackgroundColor { get; set; }

		public Color StarSelectedColor { get; set; }

		public Color StarUnselectedColor { get; set; }

		public Color IconColorDark { get; set; }

		public Color SplashTextColor { get; set; }

	}

	/// <summary>
	/// Resource lookup uses the exact key string, including the lowercase start of ListTitleStyle's
	/// value.
	/// </summary>
	public class Styles
	{
		public const string TextStyle = "TextStyle";
		public const string SmallTextStyle = "SmallTextStyle";
		public const string HeadlineStyle = "HeadlineStyle";
		public const string TitleTextStyle = "TitleTextStyle";
		public const string MenuTitleStyle = "MenuTitleStyle";
		public const string MenuTitleBoldStyle = "MenuTitleBoldStyle";
		public const string TabSelectedTextStyle="TabSelectedTextStyle";
		public const string ActionTextStyle="ActionTextStyle";
		public const string HtmlTextStyle = "HtmlTextStyle";
		public const string TitleTextBoldStyle = "TitleTextBoldStyle";
		public const string SmallGrayTextStyle = "SmallGrayTextStyle";
		public const string BorderedButtonStyle = "BorderedButtonStyle";
		public const string SectionTitleStyle = "SectionTitleStyle";
		public const string ListTitleStyle = "listTitleStyle";
	}
}
