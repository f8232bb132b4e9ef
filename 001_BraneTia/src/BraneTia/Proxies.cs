/*
 * Exposes a DesignerItem frame on the designer canvas to a property grid through proxy objects.
 * Each attributed property becomes a grid row whose getter and setter read or write live WPF
 * properties on the frame or on its Content element. DesignerItemProxy holds the frame and handles
 * bitmap effects, clipping, position and size. ControlProxy, TextBlockProxy and DrawingCanvasProxy
 * add rows that cast Content to Control, Label, TextBlock or DrawingCanvas. Effect color and depth
 * are kept in proxy fields: reading EffectType pulls them from the element's current effect, and
 * setting it pushes them into a newly built effect.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Media;
using System.ComponentModel;


using BraneTia;
using WpfPropertyGrid;
using System.Xml.Linq;
using System.Media;



namespace BraneTia
{
    /// <summary>
    /// Base proxy for any frame; its effect properties work on the Content element, while
    /// ClipToBounds and RectBounds work on the frame itself.
    /// </summary>
    public class DesignerItemProxy
    {
        /// <summary>
        /// In declared order these values stand for no effect, DropShadowBitmapEffect,
        /// OuterGlowBitmapEffect and BlurBitmapEffect, as matched in EffectType.
        /// </summary>
        public enum BitmapEffectType { 없음, 그림자, 후광, 흐리게 };

        /// <summary>
        /// The frame being edited. The parameterless constructor leaves it null, so it must be
        /// assigned before any property is used.
        /// </summary>
        public DesignerItem component;
        /// <summary>
        /// Effect settings kept between rebuilds, starting as black and 30. Depth is on the
        /// slider's 0–100 scale: shadow softness is depth divided by 100, while glow size and blur
        /// radius take depth unchanged.
        /// </summary>
        Color effectColor = Colors.Black;
        double effectDepth = 30;

        [DisplayName("효과 브러시")]
        [Description("브러시 효과 타입을 선택하세요")]
        [Category("비트맵 효과")]
        public DesignerItemProxy.BitmapEffectType EffectType
        {
            // Reading has a side effect: it copies the live effect's color and depth into the
            // fields, so later rebuilds start from what the element shows. A shadow softness of
            // 0.3 becomes depth 30. A blur carries no color, so the remembered color is kept. An
            // effect of any other type reports as 없음.
            get
            {
                FrameworkElement el = (FrameworkElement)this.component.Content;

                if (el.BitmapEffect is DropShadowBitmapEffect)
                {
                    this.effectColor = ((DropShadowBitmapEffect)el.BitmapEffect).Color;
                    this.effectDepth = ((DropShadowBitmapEffect)el.BitmapEffect).Softness * 100;
                    return BitmapEffectType.그림자;
                }
                if (el.BitmapEffect is OuterGlowBitmapEffect)
                {
                    this.effectColor = ((OuterGlowBitmapEffect)el.BitmapEffect).GlowColor;
                    this.effectDepth = ((OuterGlowBitmapEffect)el.BitmapEffect).GlowSize;
                    return BitmapEffectType.후광;
                }
                if (el.BitmapEffect is BlurBitmapEffect)
                {
                    this.effectDepth = ((BlurBitmapEffect)el.BitmapEffect).Radius;
                    return BitmapEffectType.흐리게;
                }
                return BitmapEffectType.없음;
            }
            set
            {
                // Every set replaces the whole effect object instead of editing the existing one.
                FrameworkElement el = (FrameworkElement)this.component.Content;
                if (value == BitmapEffectType.없음)
                {
                    el.BitmapEffect = null;
                    return;
                }

                if (value == BitmapEffectType.그림자)
                {
                    DropShadowBitmapEffect bmpEffect = new DropShadowBitmapEffect();
                    bmpEffect.Color = this.effectColor;
                    // Only color and softness follow the proxy fields. Direction 315, shadow depth
                    // 5 and opacity 1 are fixed, so a shadow made elsewhere with other values is
                    // reset to these whenever the type is reassigned.
                    bmpEffect.Direction = 315;
                    bmpEffect.ShadowDepth = 5;
                    bmpEffect.Softness = this.effectDepth / 100;
                    bmpEffect.Opacity = 1;
                    el.BitmapEffect = bmpEffect;
                    return;

                }
                if (value == BitmapEffectType.후광)
                {
                    OuterGlowBitmapEffect bmpEffect = new OuterGlowBitmapEffect();
                    bmpEffect.GlowColor = this.effectColor;
                    bmpEffect.GlowSize = this.effectDepth;
                    el.BitmapEffect = bmpEffect;
                    return;
                }
                if (value == BitmapEffectType.흐리게)
                {
                    BlurBitmapEffect bmpEffect = new BlurBitmapEffect();
                    bmpEffect.Radius = this.effectDepth;
                    el.BitmapEffect = bmpEffect;
                    return;
                }
                // Reached only by a value outside the four named members, and clears the effect
                // the same way 없음 does.
                el.BitmapEffect = null;
            }
        }

        [Category("비트맵 효과")]
        [Description("효과 색상")]
        [DisplayName("효과 브러시 색상")]
        public Color EffectColor
        {
            get
            {
                return this.effectColor;
            }
            set
            {
                // Reading EffectType first captures the current type and also refreshes
                // effectDepth from the live effect; reassigning it then rebuilds the effect with
                // the new color. Under 없음 the color is only stored, and it shows once an effect is
                // chosen.
                BitmapEffectType type = this.EffectType;
                this.effectColor = value;
                this.EffectType = type;
            }
        }

        [DisplayName("효과 브러시 강도")]
        [Description("효과 강도 ")]
        [Editor(typeof(WpfPropertyGrid.ValueEditors.SliderPropertyValueEditor), typeof(PropertyValueEditor))]
        [NumberRange(0, 100, 1)]
        [Category("비트맵 효과")]
        public double EffectDepth
        {
            get
            {
                return this.effectDepth;
            }
            set
            {
                // Uses the same read, store, reapply order as EffectColor. Setting 12 gives a glow
                // a GlowSize of 12, a blur a Radius of 12, and a shadow a Softness of 0.12.
                BitmapEffectType type = this.EffectType;
                this.effectDepth = value;
                this.EffectType = type;
            }
        }

        [DisplayName("사각영역 크리핑")]
        [Category("화면")]
        [Description("사각영역 크리핑")]
        public bool ClipToBounds
        {
            get
            {
                return this.component.ClipToBounds;
            }
            set
            {
                this.component.ClipToBounds = value;
            }
        }

        [Description("X,Y,WIDTH,HEIGHT")]
        [Category("화면")]
        [DisplayName("Rect")]
        public Rect RectBounds
        {
            get
            {
                // Rounding is only for display and uses Math.Round's default of rounding halves to
                // even, so 10.5 shows as 10. An unset Canvas.Left or an automatic Width is NaN and
                // passes through as NaN.
                double l = Math.Round(Canvas.GetLeft(component),0);
                double t = Math.Round(Canvas.GetTop(component),0);
                double w = Math.Round(component.Width,0);
                double h = Math.Round(component.Height,0);
                return new Rect(l,t ,w ,h );
            }
            set
            {
                // Values typed into the grid are written back unrounded.
                Canvas.SetLeft(component, value.Left);
                Canvas.SetTop(component, value.Top);
                component.Width = value.Width;
                component.Height = value.Height;
            }
        }

        /// <summary>
        /// Leaves component null; the subclasses call this and then assign the field themselves.
        /// </summary>
        public DesignerItemProxy()
        {
        }

        public DesignerItemProxy(DesignerItem component)
        {
            if (component == null)
                throw new ArgumentNullException("component");

            this.component = component;
        }
    }

    /// <summary>
    /// Adds rows for a frame whose Content is a Control; only Text requires that Control to be a
    /// Label.
    /// </summary>
    public class ControlProxy : DesignerItemProxy
    {
        [DisplayName("\uC804\uACBD\uC0C9")]
        [Description("\uC804\uACBD\uC0C9\uC744 \uC120\uD0DD\uD558\uC138\uC694")]
        [Category("\uD654\uBA74")]
        public Color ForColor
        {
            get
            {
                // TextBox.ForegroundProperty is the field TextBox inherits from Control, so this
                // works on any Control. The getter needs a SolidColorBrush foreground: any other
                // brush throws InvalidCastException. The setter always installs a new solid brush.
                return ((SolidColorBrush)((Control)this.component.Content).GetValue(TextBox.ForegroundProperty)).Color;
            }
            set
            {
                ((Control)this.component.Content).SetValue(TextBox.ForegroundProperty, new SolidColorBrush(value));
            }
        }

        [DisplayName("\uBC30\uACBD\uC0C9")]
        [Description("\uBC30\uACBD\uC0C9\uC744 \uC120\uD0DD\uD558\uC138\uC694")]
        [Category("\uD654\uBA74")]
        public Color BackColor
        {
            get
            {
                // Has the same solid-brush requirement as ForColor; a null background makes the
                // .Color read throw.
                return ((SolidColorBrush)((Control)this.component.Content).GetValue(TextBox.BackgroundProperty)).Color;
            }
            set
            {
                ((Control)this.component.Content).SetValue(TextBox.BackgroundProperty, new SolidColorBrush(value));
            }
        }

        [DisplayName("수평 맞춤")]
        [Description("좌측,중앙,우측")]
        [Category("화면")]
        public HorizontalAlignment HorizAlignment
        {
            get
            {
                // Aligns the content inside the control, not the control within its frame.
                return (HorizontalAlignment)((Control)this.component.Content).GetValue(Control.HorizontalContentAlignmentProperty);
            }
            set
            {
                ((Control)this.component.Content).SetValue(Control.HorizontalContentAlignmentProperty, value);
            }
        }

        [Description("상단,가운데,하단")]
        [DisplayName("수직 맞춤")]
        [Category("화면")]
        public VerticalAlignment VerticAlignment
        {
            get
            {
                return (VerticalAlignment)((Control)this.component.Content).GetValue(Control.VerticalContentAlignmentProperty);
            }
            set
            {
                ((Control)this.component.Content).SetValue(Control.VerticalContentAlignmentProperty, value);
            }
        }

        [DisplayName("문장")]
        [Category("입력")]
        public string Text
        {
            get
            {
                // Content is cast to string, so a label holding a non-string object throws here.
                return (string)((Label)this.component.Content).GetValue(Label.ContentProperty);
            }
            set
            {
                ((Label)this.component.Content).SetValue(Label.ContentProperty, value);
            }
        }

        public bool EffectShadow
        {
            set
            {
            }
        }

        [DisplayName("투명도")]
        [Description("0 - 1 %")]
        [Category("효과")]
        [Editor(typeof(WpfPropertyGrid.ValueEditors.SliderPropertyValueEditor), typeof(PropertyValueEditor))]
        [NumberRange(0, 1, 0.1)]
        public double Opacity
        {
            get
            {
                // The slider runs from 0 to 1 in steps of 0.1, and the value goes to the Content
                // control rather than the frame.
                return (double)((Control)this.component.Content).GetValue(Control.OpacityProperty);
            }
            set
            {
                ((Control)this.component.Content).SetValue(Control.OpacityProperty, value);
            }
        }

        [DisplayName("폰트 이름")]
        [Category("폰트")]
        public FontFamily FontName
        {
            get
            {
                return (FontFamily)((Control)this.component.Content).GetValue(Control.FontFamilyProperty);
            }
            set
            {
                ((Control)this.component.Content).SetValue(Control.FontFamilyProperty, value);
            }
        }

        [DisplayName("폰트 크기")]
        [Category("폰트")]
        [Editor(typeof(WpfPropertyGrid.ValueEditors.SliderPropertyValueEditor), typeof(PropertyValueEditor))]
        [NumberRange(0, 150, 0.1)]
        public double FontSize
        {
            get
            {
                return (double)((Control)this.component.Content).GetValue(Control.FontSizeProperty);
            }
            set
            {
                ((Control)this.component.Content).SetValue(Control.FontSizeProperty, value);
            }
        }

        /// <summary>
        /// The base parameterless constructor runs first and leaves component null; the field is
        /// set here afterwards.
        /// </summary>
        public ControlProxy(DesignerItem component)
        {
            if (component == null)
                throw new System.ArgumentNullException("component");

            this.component = component;
        }
    }

    /// <summary>
    /// Proxy for a drawing layer. Opacity here is the alpha of the canvas background brush on a
    /// 0–255 scale, not the element's Opacity property.
    /// </summary>
    public class DrawingCanvasProxy : DesignerItemProxy
    {
        [Category("Alpha")]
        [Description("0 - 255 ")]
        [Editor(typeof(WpfPropertyGrid.ValueEditors.SliderPropertyValueEditor), typeof(PropertyValueEditor))]
        [NumberRange(0, 255, 1)]
        public double Opacity
        {
            get
            {
                // A null Background matches neither brush test and reports alpha 0 from
                // Colors.Transparent.
                DrawingCanvas draw = component.Content as DrawingCanvas;
                if (draw.Background is SolidColorBrush)
                {
                    Color color = ((SolidColorBrush)draw.Background).Color;
                    return color.A;
                }
                if (draw.Background is LinearGradientBrush)
                {
                    // Reports the first gradient stop's alpha; on a four-stop brush, the inner
                    // stop's, which the setter gives the value itself (the edges get it raised).
                    GradientStopCollection stops = ((LinearGradientBrush)draw.Background).GradientStops;
                    Color color = stops[stops.Count == 4 ? 1 : 0].Color;
                    return color.A;
                }
                return Colors.Transparent.A;
            }
            set
            {
                DrawingCanvas draw = component.Content as DrawingCanvas;
                if (draw.Background is SolidColorBrush)
                {
                    // Keeps the old brush's RGB and changes only its alpha, in a new brush. The
                    // byte cast truncates, so 127.9 stores 127.
                    Color color = ((SolidColorBrush)draw.Background).Color;
                    color.A = (byte)value;
                    draw.Background = new SolidColorBrush(color);
                    return;
                }
                if (draw.Background is LinearGradientBrush)
                {
                    // The slider value becomes a 0–1 fraction d, and the two edge stops get d +
                    // 0.3, capped at 1. A value of 0 gives the edges alpha 76 and the inner stops
                    // 0; 255 gives all four stops 255.
                    double d = value / 255;
                    double d1 = d + 0.3;
                    if (d1 > 1)
                        d1 = 1;
                    // Only four-stop gradients are changed; a brush with any other number of stops
                    // is left as it was.
                    if (((LinearGradientBrush)draw.Background).GradientStops.Count == 4)
                    {
                        GradientStopCollection stops = ((LinearGradientBrush)draw.Background).GradientStops;
                        Color color = stops[0].Color;
                        color.A = (byte)(d1 * 255);
                        stops[0].Color = color;
                        color = stops[1].Color;
                        color.A = (byte)(d * 255);
                        stops[1].Color = color;
                        color = stops[2].Color;
                        color.A = (byte)(d * 255);
                        stops[2].Color = color;
                        color = stops[3].Color;
                        color.A = (byte)(d1 * 255);
                        stops[3].Color = color;
                    }
                }
            }
        }

        /// <summary>
        /// The base effect and bounds rows then act on the frame, while Opacity reaches back to
        /// this canvas through the frame's Content.
        /// </summary>
        public DrawingCanvasProxy(DrawingCanvas component)
        {
            if (component == null)
                throw new System.ArgumentNullException("component");
            // A layer is the Content of its DesignerItem frame, which the grid edits.
            this.component = component.Parent as DesignerItem;
        }

    }

    /// <summary>
    /// Adds rows for a frame whose Content is a TextBlock. Alignment here places the block itself,
    /// and the background is an arbitrary brush.
    /// </summary>
    public class TextBlockProxy : DesignerItemProxy
    {
        [DisplayName("전경색")]
        [Description("전경색을 선택하세요")]
        [Category("화면")]
        public Color ForColor
        {
            get
            {
                // Needs a SolidColorBrush foreground like ControlProxy.ForColor, and the setter
                // replaces whatever brush was there with a solid one.
                return ((SolidColorBrush)((TextBlock)this.component.Content).GetValue(TextBlock.ForegroundProperty)).Color;
            }
            set
            {
                ((TextBlock)this.component.Content).SetValue(TextBlock.ForegroundProperty, new SolidColorBrush(value));
            }
        }

        [DisplayName("배경색")]
        [Description("배경색을 선택하세요")]
        [Category("화면")]
        public Brush BackColor
        {
            get
            {
                // Passes the brush through unchanged, so gradients and null are accepted without
                // conversion.
                return ((TextBlock)this.component.Content).Background;
            }
            set
            {
                ((TextBlock)this.component.Content).Background = value;
            }
        }

        [DisplayName("수평 맞춤")]
        [Description("좌측,중앙,우측")]
        [Category("화면")]
        public HorizontalAlignment HorizAlignment
        {
            get
            {
                // Positions the TextBlock within its container, unlike ControlProxy, which aligns
                // content inside the control.
                return (HorizontalAlignment)((TextBlock)this.component.Content).GetValue(FrameworkElement.HorizontalAlignmentProperty);
            }
            set
            {
                ((TextBlock)this.component.Content).SetValue(FrameworkElement.HorizontalAlignmentProperty, value);
            }
        }
        [Description("상단,가운데,하단")]
        [DisplayName("수직 맞춤")]
        [Category("화면")]
        public VerticalAlignment VerticAlignment
        {
            get
            {
                return (VerticalAlignment)((TextBlock)this.component.Content).GetValue(FrameworkElement.VerticalAlignmentProperty);
            }
            set
            {
                ((TextBlock)this.component.Content).SetValue(FrameworkElement.VerticalAlignmentProperty, value);
            }
        }

        [DisplayName("문장")]
        [Category("입력")]
        public string Text
        {
            get
            {
                return (string)((TextBlock)this.component.Content).GetValue(TextBlock.TextProperty);
            }
            set
            {
                ((TextBlock)this.component.Content).SetValue(TextBlock.TextProperty, value);
            }
        }

        [DisplayName("다중 라인")]
        [Category("효과")]
        public TextWrapping MultiLine
        {
            get
            {
                // Any TextWrapping value can be chosen; the wrapping values let long text break
                // onto more lines within the block's width.
                return (TextWrapping)((TextBlock)this.component.Content).GetValue(TextBlock.TextWrappingProperty);
            }
            set
            {
                ((TextBlock)this.component.Content).SetValue(TextBlock.TextWrappingProperty, value);
            }
        }

        public bool EffectShadow
        {
            set
            {
            }
        }

        [DisplayName("중심 좌표")]
        [Category("효과")]
        [Editor(typeof(Sample4.CustomTypeEditors.MyEditors.PointPropertyValueEditor), typeof(PropertyValueEditor))]
        public Point RenderTransformOrigin
        {
            get
            {
                // A relative point where 0,0 is the top-left and 0.5,0.5 the center. It only has a
                // visible effect once the element has a RenderTransform.
                return (Point)((FrameworkElement)this.component.Content).GetValue(FrameworkElement.RenderTransformOriginProperty);
            }
            set
            {
                ((FrameworkElement)this.component.Content).SetValue(FrameworkElement.RenderTransformOriginProperty, value);
            }
        }

        [DisplayName("투명도")]
        [Description("0 - 1 %")]
        [Category("효과")]
        [Editor(typeof(WpfPropertyGrid.ValueEditors.SliderPropertyValueEditor), typeof(PropertyValueEditor))]
        [NumberRange(0, 1, 0.1)]
        public double Opacity
        {
            get
            {
                // Unlike the canvas proxy, this is the element's own Opacity, from 0 to 1.
                return (double)((FrameworkElement)this.component.Content).GetValue(FrameworkElement.OpacityProperty);
            }
            set
            {
                ((FrameworkElement)this.component.Content).SetValue(FrameworkElement.OpacityProperty, value);
            }
        }

        [DisplayName("폰트 이름")]
        [Category("폰트")]
        public FontFamily FontName
        {

            get
            {
                return (FontFamily)((TextBlock)this.component.Content).GetValue(TextBlock.FontFamilyProperty);
            }
            set
            {
                ((TextBlock)this.component.Content).SetValue(TextBlock.FontFamilyProperty, value);
            }
        }

        [DisplayName("폰트 크기")]
        [Category("폰트")]
        [Editor(typeof(WpfPropertyGrid.ValueEditors.SliderPropertyValueEditor), typeof(PropertyValueEditor))]
        [NumberRange(0, 150, 0.1)]
        public double FontSize
        {
            get
            {

                return (double)((TextBlock)this.component.Content).GetValue(TextBlock.FontSizeProperty);
            }
            set
            {
                ((TextBlock)this.component.Content).SetValue(TextBlock.FontSizeProperty, value);
            }
        }

        /// <summary>
        /// The base parameterless constructor leaves component null, and this constructor assigns
        /// it after the null check.
        /// </summary>
        public TextBlockProxy(DesignerItem component)
        {
            if (component == null)
                throw new System.ArgumentNullException("component");

            this.component = component;
        }
    }
}
