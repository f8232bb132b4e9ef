/*
 * Lets the property grid edit the opacity of a DrawingCanvas background as a 0 to 255 alpha value.
 * It handles a solid brush and a four-stop linear gradient and leaves other backgrounds as they
 * are.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using WpfPropertyGrid;
using WpfPropertyGrid.ValueEditors;

namespace BraneTia
{
	public class DrawingCanvasItemProxy : DrawingItemProxy
	{
		//opacity level
		[LocalizedCategory("Attr.Category.Screen")]
		[LocalizedDisplayName("Attr.DisplayName.Alpha")]
		[LocalizedDescription("Attr.Description.Alpha")]
		[Editor(typeof(SliderPropertyValueEditor), typeof(PropertyValueEditor)), NumberRange(0, 255, 1)]
		public double Opacity
		{
			get
			{
				DrawingCanvas dc = component as DrawingCanvas;
				if (dc.Background is SolidColorBrush)
				{
					// 단색
					Color c = ((SolidColorBrush)dc.Background).Color;
					return c.A;
				}
				else if (dc.Background is LinearGradientBrush)
				{
					// For a gradient, the first stop's alpha is reported as the whole brush's
					// opacity; a four-stop gradient reports its inner stop, which the setter gives
					// the value itself.
					LinearGradientBrush lgb = (LinearGradientBrush)dc.Background;
					Color c = lgb.GradientStops[lgb.GradientStops.Count == 4 ? 1 : 0].Color;
					return c.A;
				}
				// Any other background, including none, reports the alpha of Transparent, which is
				// 0.
				return Colors.Transparent.A;
			}
			set
			{
				DrawingCanvas dc = component as DrawingCanvas;
				if (dc.Background is SolidColorBrush)
				{
					// 단색
					Color c = ((SolidColorBrush)dc.Background).Color;
					// Color is a struct, so the alpha is set on a copy and a new brush is built
					// from it.
					c.A = (byte)value;
					dc.Background = new SolidColorBrush(c);
				}
				else if (dc.Background is LinearGradientBrush)
				{
					// 그라디언트 일때
					double baseAlpha = value/255.0;
					// The outer stops of a four-stop gradient get 0.3 more alpha than the inner
					// ones, capped at 1. Setting 0 gives the inner stops alpha 0 and the outer
					// stops (byte)(0.3*255) = 76. Setting 255 gives 255 everywhere.
					double alpha = baseAlpha + 0.3;
					if (alpha > 1) alpha = 1;
					LinearGradientBrush lgb = ((LinearGradientBrush)dc.Background);
					if (lgb.GradientStops.Count == 4)
					{
						GradientStopCollection gsc = lgb.GradientStops;
						// Each stop's Color is copied, changed and assigned back, because changing
						// only the copied struct would not reach the stop.
						Color c = gsc[0].Color;
						c.A = (byte)(alpha*255);
						gsc[0].Color = c;
						c = gsc[1].Color;
						c.A = (byte)(baseAlpha*255);
						gsc[1].Color = c;
						c = gsc[2].Color;
						c.A = (byte)(baseAlpha*255);
						gsc[2].Color = c;
						c = gsc[3].Color;
						c.A = (byte)(alpha*255);
						gsc[3].Color = c;
					}
				
				}
			}
		}


		// Constructor
		public DrawingCanvasItemProxy(FrameworkElement comp)
		{
			if (comp == null)
			{
				throw new ArgumentNullException("component");
			}
			component = comp;
		}
	}

}
