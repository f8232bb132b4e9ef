/*
 * Exposes a Shape's stroke colour and thickness to the property grid, reading and writing them on
 * the wrapped shape directly.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents.Serialization;
using System.Windows.Ink;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Printing;
using System.IO.Packaging;
using WpfPropertyGrid;
using WpfPropertyGrid.ValueEditors;

namespace BraneTia
{
	public class ShapePathItemProxy : DrawingItemProxy
	{
		[LocalizedCategory("Attr.Category.Brush")]
		[LocalizedDisplayName("Attr.DisplayName.BorderColor")]
		[LocalizedDescription("Attr.Description.BroderColor")]
		public Color StrokeBrush
		{
			get
			{
				Shape s = (Shape) component;
				if (s.Stroke is SolidColorBrush)
				{
					return ((SolidColorBrush) s.Stroke).Color;
				}

				// A gradient or missing stroke reads as Transparent. The setter always replaces it
				// with a solid brush, so editing the colour discards a gradient.
				return Colors.Transparent;
			}
			set
			{
				Shape s = (Shape) component;
				s.Stroke = new SolidColorBrush(value);
			}
		}

		[LocalizedCategory("Attr.Category.Effect")]
		[LocalizedDisplayName("Attr.DisplayName.BorderWidth")]
		[LocalizedDescription("Attr.Description.BrrderWidth")]
		[Editor(typeof (SliderPropertyValueEditor), typeof (PropertyValueEditor)), NumberRange(0, 300, 1)]
		public double BorderWidth
		{
			get { return ((Shape) component).StrokeThickness; }
			// StrokeThickness is set as given; the slider limits it to 0 through 300 in steps of
			// 1.
			set { ((Shape) component).StrokeThickness = value; }
		}

		public ShapePathItemProxy(FrameworkElement component)
		{
			if (component == null)
			{
				throw new ArgumentNullException("component");
			}
			this.component = component;
		}
	}
}
