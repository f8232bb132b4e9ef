using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace BraneTia
{
	/// <summary>
	/// Base of the adapters that show a board item in the property grid, the twin of
	/// DesignerItemProxy. The item's place is the TranslateTransform at child 2 of its
	/// TransformGroup, where DrawingCanvas keeps it; an element without one (the board itself)
	/// stands at 0,0.
	/// </summary>
	public class DrawingItemProxy
	{
		public FrameworkElement component;

		[LocalizedCategory("Attr.Category.Screen")]
		[Description("X,Y,WIDTH,HEIGHT")]
		[DisplayName("Rect")]
		public Rect RectBounds
		{
			get
			{
				// Values are rounded only for display. The setter writes the exact values it
				// receives.
				TranslateTransform place = Place;
				double l = place == null ? 0 : Math.Round(place.X, 0);
				double t = place == null ? 0 : Math.Round(place.Y, 0);
				double w = Math.Round(component.Width, 0);
				double h = Math.Round(component.Height, 0);
				return new Rect(l, t, w, h);
			}
			set
			{
				TranslateTransform place = Place;
				if (place != null)
				{
					place.X = value.Left;
					place.Y = value.Top;
				}
				component.Width = value.Width;
				component.Height = value.Height;
			}
		}

		TranslateTransform Place
		{
			get
			{
				TransformGroup tg = component.RenderTransform as TransformGroup;
				return tg == null ? null : tg.Children[2] as TranslateTransform;
			}
		}

		/// <summary>
		/// component stays null until the subclass sets it.
		/// </summary>
		public DrawingItemProxy()
		{
		}
	}
}
