/*
 * Exposes the visual settings of a WPF Control on a canvas to the WpfPropertyGrid property grid,
 * whose Localized attributes supply the category, name and description keys. The proxy keeps no
 * copy of any value. Each accessor casts the inherited component and reads or writes a dependency
 * property on it, so an edit shows on the control at once and a read reflects its current state.
 * The Text property also needs the control to be a Label.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WpfPropertyGrid;
using WpfPropertyGrid.ValueEditors;

namespace BraneTia
{
	public class ControlItemProxy : DrawingItemProxy
	{
		// property of Effect
		// disable
		public bool EffectShadow
		{
			set { }
		}

		// property of Screen
		[LocalizedCategory("Attr.Category.Screen")]
		[LocalizedDisplayName("Attr.DisplayName.FgColor")]
		[LocalizedDescription("Attr.Description.FgColor")]
		public Color ForColor
		{
			get
			{
				// The getter assumes the foreground is a SolidColorBrush, so any other brush type
				// makes this cast throw; the setter always writes a fresh solid brush.
				Control tb = (Control)component; 
				SolidColorBrush scb = (SolidColorBrush) tb.GetValue(Control.ForegroundProperty);
				return scb.Color;
			}
			set
			{
				Control tb = (Control)component;
				tb.SetValue(Control.ForegroundProperty, new SolidColorBrush(value));
			}
		}

		[LocalizedCategory("Attr.Category.Screen")]
		[LocalizedDisplayName("Attr.DisplayName.BgColor")]
		[LocalizedDescription("Attr.Description.BgColor")]
		public Color BackColor
		{
			get
			{
				// Same rule as ForColor: only a solid background can be read back as a Color.
				Control tb = (Control)component;
				SolidColorBrush scb = (SolidColorBrush)tb.GetValue(Control.BackgroundProperty);
				return scb.Color;
			}
			set
			{
				Control tb = (Control)component;
				tb.SetValue(Control.BackgroundProperty, new SolidColorBrush(value));
			}
		}

		[LocalizedCategory("Attr.Category.Screen")]
		[LocalizedDescription("Attr.Description.HorizAlign")]
		[LocalizedDisplayName("Attr.DisplayName.HorizAlign")]
		public HorizontalAlignment HorizAlignment
		{
			get
			{
				// This aligns the control's content inside its own box, not the control within its
				// parent.
				Control tb = (Control)component;
				return (HorizontalAlignment)tb.GetValue(Control.HorizontalContentAlignmentProperty);
			}
			set
			{
				Control tb = (Control)component;
				tb.SetValue(Control.HorizontalContentAlignmentProperty, value);
			}
		}

		[LocalizedCategory("Attr.Category.Screen")]
		[LocalizedDescription("Attr.Description.VertiAlign")]
		[LocalizedDisplayName("Attr.DisplayName.VertiAlign")]
		public VerticalAlignment VerticAlignment
		{
			get
			{
				Control tb = (Control)component;
				return (VerticalAlignment)tb.GetValue(Control.VerticalContentAlignmentProperty);
			}
			set
			{
				Control tb = (Control)component;
				tb.SetValue(Control.VerticalContentAlignmentProperty, value);
			}
		}

		[LocalizedCategory("Attr.Category.Text")]
		[LocalizedDescription("Attr.Description.Text")]
		[LocalizedDisplayName("Attr.DisplayName.Text")]
		public string Text
		{
			get
			{
				// Unlike the other properties, this one needs the component to be a Label, and it
				// reads Content as a string, so non-string content makes the cast throw.
				Label lb = (Label)component;
				return (string)lb.GetValue(Label.ContentProperty);
			}
			set
			{
				Label lb = (Label)component;
				lb.SetValue(Label.ContentProperty, value);
			}
		}

		//property of font
		[LocalizedCategory("Attr.Category.Font")]
		[LocalizedDescription("Attr.Description.FontName")]
		[LocalizedDisplayName("Attr.DisplayName.FontName")]
		public FontFamily FontName
		{
			get
			{
				Control tb = (Control)component;
				return (FontFamily)tb.GetValue(Control.FontFamilyProperty);
			}
			set
			{
				Control tb = (Control)component;
				tb.SetValue(Control.FontFamilyProperty, value);
			}
		}

		/// <summary>
		/// NumberRange bounds the slider editor to 0 through 150 in 0.1 steps; the setter passes
		/// the value on unchecked.
		/// </summary>
		[LocalizedCategory("Attr.Category.Font")]
		[LocalizedDescription("Attr.Description.FontSize")]
		[LocalizedDisplayName("Attr.DisplayName.FontSize")]
		[Editor(typeof(SliderPropertyValueEditor), typeof(PropertyValueEditor))]
		[NumberRange(0, 150, 0.1)]
		public double FontSize
		{
			get
			{
				Control tb = (Control)component;
				return (double)tb.GetValue(Control.FontSizeProperty);
			}
			set
			{
				Control tb = (Control)component;
				tb.SetValue(Control.FontSizeProperty, value);
			}
		}


		// Constructor
		public ControlItemProxy(FrameworkElement comp)
		{
			// Rejecting null here lets every accessor cast component without its own null check.
			if (comp == null)
			{
				throw new ArgumentNullException("component");
			}
			component = comp;
		}

	}
}
