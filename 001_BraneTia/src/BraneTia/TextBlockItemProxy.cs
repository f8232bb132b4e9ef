/*
 * Exposes the text, colours, alignment, wrapping and font of a TextBlock to the property grid.
 * Every accessor casts the inherited component to TextBlock and goes through its properties, so
 * nothing is cached in the proxy. The first group of properties uses fixed DisplayName, Category
 * and Description strings, and the rest use localized attribute keys.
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
	public class TextBlockItemProxy : DrawingItemProxy
	{
		[DisplayName("전경색"), Category("화면"), Description("전경색을 선택하세요")]
		public Color ForColor
		{
			get
			{
				// The getter assumes a SolidColorBrush foreground, so a gradient makes the cast
				// throw; the setter always writes a new solid brush.
				TextBlock tb = (TextBlock) component;
				SolidColorBrush scb = (SolidColorBrush) tb.GetValue(TextBlock.ForegroundProperty);
				return scb.Color;
			}
			set
			{
				TextBlock tb = (TextBlock) component;
				tb.SetValue(TextBlock.ForegroundProperty, new SolidColorBrush(value));
			}
		}

		[DisplayName("배경색"), Category("화면"), Description("배경색을 선택하세요")]
		public Brush BackColor
		{
			// Unlike ForColor, the background is handed over as a Brush, so a gradient or a null
			// background passes through unchanged.
			get
			{
				TextBlock tb = (TextBlock) component;
				return tb.Background;
			}
			set
			{
				TextBlock tb = (TextBlock) component;
				tb.Background = value;
			}
		}

		[DisplayName("수평 맞춤"), Category("화면"), Description("좌측,중앙,우측")]
		public HorizontalAlignment HorizAlignment
		{
			get
			{
				// These alignments place the TextBlock itself within its parent, whereas
				// ControlItemProxy aligns a control's content.
				TextBlock tb = (TextBlock) component;
				return (HorizontalAlignment) tb.GetValue(TextBlock.HorizontalAlignmentProperty);
			}
			set
			{
				TextBlock tb = (TextBlock) component;
				tb.SetValue(TextBlock.HorizontalAlignmentProperty, value);
			}
		}

		[DisplayName("수직 맞춤"), Category("화면"), Description("상단,가운데,하단")]
		public VerticalAlignment VerticAlignment
		{
			get
			{
				TextBlock tb = (TextBlock) component;
				return (VerticalAlignment) tb.GetValue(TextBlock.VerticalAlignmentProperty);
			}
			set
			{
				TextBlock tb = (TextBlock) component;
				tb.SetValue(TextBlock.VerticalAlignmentProperty, value);
			}
		}

		[DisplayName("문장"), Category("입력")]
		public string Text
		{
			get
			{
				TextBlock tb = (TextBlock) component;
				return (string) tb.GetValue(TextBlock.TextProperty);
			}
			set
			{
				TextBlock tb = (TextBlock) component;
				tb.SetValue(TextBlock.TextProperty, value);
			}
		}

		// property of Effect
		// disable
		public bool EffectShadow
		{
			set { }
		}

		[LocalizedCategory("Attr.Category.Effect")]
		[LocalizedDisplayName("Attr.DisplayName.MultiLine")]
		[LocalizedDescription("Attr.Description.MultiLine")]
		public TextWrapping MultiLine
		{
			get
			{
				TextBlock tb = (TextBlock) component;
				// TextWrapping decides whether long text breaks onto more lines, which the grid
				// presents as multi-line.
				return (TextWrapping) tb.GetValue(TextBlock.TextWrappingProperty);
			}
			set
			{
				TextBlock tb = (TextBlock) component;
				tb.SetValue(TextBlock.TextWrappingProperty, value);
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
				TextBlock tb = (TextBlock) component;
				return (FontFamily) tb.GetValue(TextBlock.FontFamilyProperty);
			}
			set
			{
				// A null font family is ignored, so the current font stays in place.
				if (value != null)
				{
					TextBlock tb = (TextBlock) component;
					tb.SetValue(TextBlock.FontFamilyProperty, value);
				}
			}
		}

		[LocalizedCategory("Attr.Category.Font")]
		[LocalizedDescription("Attr.Description.FontSize")]
		[LocalizedDisplayName("Attr.DisplayName.FontSize")]
		[Editor(typeof(SliderPropertyValueEditor), typeof(PropertyValueEditor))]
		[NumberRange(0, 150, 0.1)]
		public double FontSize
		{
			get
			{
				TextBlock tb = (TextBlock) component;
				return (double) tb.GetValue(TextBlock.FontSizeProperty);
			}
			set
			{
				// The size is passed on unchecked; the slider keeps it between 0 and 150 in 0.1
				// steps.
				TextBlock tb = (TextBlock) component;
				tb.SetValue(TextBlock.FontSizeProperty, value);
			}
		}


		// Constructor
		public TextBlockItemProxy(FrameworkElement component)
		{
			if (component == null)
			{
				throw new ArgumentNullException("component");
			}
			this.component = component;
		}
	}
}
