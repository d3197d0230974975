/*
 * Converts Xamarin.Forms colors and rectangles to their NGraphics equivalents, copying each
 * channel or coordinate unchanged.
 */
using Xamarin.Forms;

namespace Core.Views
{
    public static class NGraphicsExtensions
    {
		public static NGraphics.Color ToNColor(this Color color)
        {
			return new NGraphics.Color(color.R, color.G, color.B, color.A);
		}

		public static NGraphics.Rect ToNRect(this Rectangle rect)
        {
			return new NGraphics.Rect(rect.X, rect.Y, rect.Width, rect.Height);
        }
    }
}
