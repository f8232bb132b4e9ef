/*
 * Property-grid proxies for designer items. Each class takes a DesignerItem in its constructor and
 * shows that item's Content (a Shape, MediaElement, Image, WebBrowser or Frame) as attributed
 * properties, whose getters and setters read and write the live content directly. Apart from the
 * component reference, WebBrowserProxy's IsLocalFile flag is the only state a proxy holds itself.
 * The attributes choose the grid category, the display name, the editor (slider, file dialog or
 * point) and the slider range. Proxies that load content keep the chosen path string in
 * component.ContentData and build the content from it through a Uri; paired path properties
 * forward to one another, so both editors show one value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Ink;
using System.Xml.Serialization;
using System.Windows.Shapes;
using System.ComponentModel;
using WpfPropertyGrid;
using WpfPropertyGrid.ValueEditors;
using Sample4.CustomTypeEditors.MyEditors;

namespace BraneTia
{
     /// <summary>
     /// Edits a Shape item's fill gradient, opacity and stroke. Each gradient property checks the
     /// runtime type of shape.Fill (radial, linear, or anything else including null) and behaves
     /// differently for each, so these properties only mean something after GradientType has put a
     /// gradient brush in place.
     /// </summary>
     public class ShapePathProxy : DesignerItemProxy
     {   public enum GRADIENT_TYPE : int
          {
               /// <summary>
               /// NONE stands for any Fill that is neither gradient brush, including a solid brush
               /// or null. The values are explicitly int-based: NONE 0, LINEAR 1, RADIAL 2.
               /// </summary>
               GRADIENT_NONE=0,
               GRADIENT_LINEAR,
               GRADIENT_RADIAL,
          }
          /// <summary>
          /// The slider runs from 0 to 1 in 0.1 steps. Shape.OpacityProperty is the dependency
          /// property Shape inherits from UIElement, so this reads the same value as
          /// UIElement.Opacity on any FrameworkElement content.
          /// </summary>
          [NumberRangeAttribute(0, 1, 0.1)]
          [Category("효과")]
          [Editor(typeof(SliderPropertyValueEditor), typeof(PropertyValueEditor))]
          [DisplayName("투명도")]
          [Description("0 - 1")]
          public double Opacity { get { return (double)(component.Content as FrameworkElement).GetValue(Shape.OpacityProperty); }
               set { (component.Content as FrameworkElement).SetValue(Shape.OpacityProperty, value); }
          }
          /// <summary>
          /// Colour of the first gradient stop, for linear brushes as well as radial ones. For the
          /// brushes GradientType creates, that is the White stop at offset 0.
          /// </summary>
          [Category("브러시")]
          [Description("가운데 채움 색상")]
          [DisplayName("가운데 체움")]
          public Color RadialBradientColor0
          {
               get {
                    Shape shape = component.Content as Shape;
                    if (shape.Fill is RadialGradientBrush)
                    {
                         RadialGradientBrush brush = shape.Fill as RadialGradientBrush;
                         // Index 0 requires the brush to have at least one stop. The two-colour
                         // brush constructors used by GradientType always give two.
                         return brush.GradientStops[0].Color;
                    }
                    else if (shape.Fill is LinearGradientBrush)
                    {
                         LinearGradientBrush brush = shape.Fill as LinearGradientBrush;
                         return brush.GradientStops[0].Color;
                    }
                    else
                    {
                         // A solid or null Fill has no stops, so Transparent stands in for the
                         // value.
                         return Colors.Transparent;
                    }
               }
               // With a non-gradient Fill neither branch runs, so the colour is dropped and the
               // getter still reports Transparent.
               set {
                    Shape shape = component.Content as Shape;
                    if (shape.Fill is RadialGradientBrush)
                    {
                         // The brush is cloned, edited and assigned back instead of edited in
                         // place. A frozen brush cannot be modified, but its clone can, and other
                         // shapes holding the old brush instance keep their colours.
                         RadialGradientBrush brush = shape.Fill.Clone() as RadialGradientBrush;
                         brush.GradientStops[0].Color = value;
                         (component.Content as Shape).SetValue(Shape.FillProperty, brush);
                    }
                    else if (shape.Fill is LinearGradientBrush)
                    {
                         LinearGradientBrush brush = shape.Fill.Clone() as LinearGradientBrush;
                         brush.GradientStops[0].Color = value;
                         (component.Content as Shape).SetValue(Shape.FillProperty, brush);
                    
                    }
               }
          }

          /// <summary>
          /// Colour of the second gradient stop, which is the Blue stop at offset 1 for brushes
          /// made by GradientType. It follows the same type dispatch as the first stop.
          /// </summary>
          [Category("브러시")]
          [Description("가장자리 채움 색상")]
          [DisplayName("가장지리 체움")]
          public Color RadialBradientColor1
          {
               get {
                    Shape shape = component.Content as Shape;
                    if (shape.Fill is RadialGradientBrush)
                    {
                         RadialGradientBrush brush = shape.Fill as RadialGradientBrush;
                         // Index 1 requires at least two stops on the current brush.
                         return brush.GradientStops[1].Color;
                    }
                    else if (shape.Fill is LinearGradientBrush)
                    {
                         LinearGradientBrush brush = shape.Fill as LinearGradientBrush;
                         return brush.GradientStops[1].Color;
                    }
                    else
                    {
                         return Colors.Transparent;
                    }
               }
               // With a non-gradient Fill this setter is also a no-op.
               set {
                    Shape shape = component.Content as Shape;
                    if (shape.Fill is RadialGradientBrush)
                    {
                         // The clone-then-assign step has the same reason as in the first-stop
                         // setter.
                         RadialGradientBrush brush = shape.Fill.Clone() as RadialGradientBrush;
                         brush.GradientStops[1].Color = value;
                         (component.Content as Shape).SetValue(Shape.FillProperty, brush);
                    }
                    else if (shape.Fill is LinearGradientBrush)
                    {
                         LinearGradientBrush brush = shape.Fill.Clone() as LinearGradientBrush;
                         brush.GradientStops[1].Color = value;
                         (component.Content as Shape).SetValue(Shape.FillProperty, brush);

                    }
               }
          }



          /// <summary>
          /// The slider runs from 0 to 360 degrees in whole steps. Only linear brushes have an
          /// angle; every other Fill reads 0 and ignores writes.
          /// </summary>
          [Editor(typeof(SliderPropertyValueEditor), typeof(PropertyValueEditor))]
          [Category("브러시")]
          [DisplayName("채움 각도")]
          [Description("선형 브러시 채움 각도")]
          [NumberRangeAttribute(0, 360, 1)]
          public double BrushAngle
          {
               get { 
                    Shape shape = component.Content as Shape;
                    if (shape.Fill is LinearGradientBrush)
                    {
                         Point s = (shape.Fill as LinearGradientBrush).StartPoint;
                         Point e = (shape.Fill as LinearGradientBrush).EndPoint;
                         // Angle of the start-to-end vector in degrees, 0..360 as the setter takes
                         // it; e.g. start (0,0), end (1,1) gives 45 and end (-1,1) gives 135.
                         return (Math.Atan2(e.Y - s.Y, e.X - s.X) * 180 / Math.PI + 360) % 360;
                    }
                    else
                         return 0;
               }
               set { 
                    Shape shape = component.Content as Shape;
                    if (shape.Fill is LinearGradientBrush)
                    {
                         LinearGradientBrush linear = shape.Fill as LinearGradientBrush;

                         // Moves EndPoint exactly one unit from StartPoint along the angle and
                         // edits the brush in place. For example, with StartPoint (0,0) and value
                         // 200, the end becomes about (-0.94,-0.34), and the getter's Atan2 gives
                         // -160, which +360 turns back into 200.
                         linear.EndPoint = new Point(linear.StartPoint.X + Math.Cos(value * Math.PI / 180), linear.StartPoint.Y + Math.Sin(value * Math.PI / 180));
                    }

               }
          }
          /// <summary>
          /// For a linear brush this is StartPoint.X; for a radial brush it is RadiusX. The slider
          /// range is 0 to 2 in 0.1 steps.
          /// </summary>
          [DisplayName("채움 중심X")]
          [Category("브러시")]
          [Description("브러시 채움 중심 X")]
          [NumberRangeAttribute(0, 2, 0.1)]
          [Editor(typeof(SliderPropertyValueEditor), typeof(PropertyValueEditor))]
          public double BrushAngleX
          {
               get
               {
                    Shape shape = component.Content as Shape;
                    if (shape.Fill is LinearGradientBrush)
                    {
                         LinearGradientBrush linear = shape.Fill as LinearGradientBrush;
                         return linear.StartPoint.X;
                    }
                    else if (shape.Fill is RadialGradientBrush)
                    {
                         RadialGradientBrush linear = shape.Fill as RadialGradientBrush;
                         // A freshly created RadialGradientBrush has RadiusX 0.5, so that is what
                         // the grid first shows after switching to radial.
                         return linear.RadiusX;
                    }
                    else
                         return 0;
               }
               set
               {
                    Shape shape = component.Content as Shape;
                    if (shape.Fill is LinearGradientBrush)
                    {
                         LinearGradientBrush linear = shape.Fill as LinearGradientBrush;
                         // Point is a struct and StartPoint returns a copy, so a new Point is
                         // built and assigned. EndPoint is left alone, which changes the angle
                         // BrushAngle reports. For example, start (0,0) and end (1,1) read 45
                         // degrees; setting X to 1 gives start (1,0), the vector (0,1) and 90
                         // degrees.
                         linear.StartPoint = new Point(value, linear.StartPoint.Y);
                    }
                    else if (shape.Fill is RadialGradientBrush)
                    {
                         RadialGradientBrush linear = shape.Fill as RadialGradientBrush;
                         // Widens or narrows the radial gradient horizontally without moving its
                         // centre, editing the brush in place.
                         linear.RadiusX = value;
                    }

               }
          }

          /// <summary>
          /// Mirrors BrushAngleX for the vertical axis: StartPoint.Y on linear brushes, RadiusY on
          /// radial ones.
          /// </summary>
          [Editor(typeof(SliderPropertyValueEditor), typeof(PropertyValueEditor))]
          [DisplayName("채움 중심 Y")]
          [Category("브러시")]
          [NumberRangeAttribute(0, 2, 0.1)]
          [Description("브러시 채움 중심 Y")]
          public double BrushAngleY
          {
               get
               {
                    Shape shape = component.Content as Shape;
                    if (shape.Fill is LinearGradientBrush)
                    {
                         LinearGradientBrush linear = shape.Fill as LinearGradientBrush;
                         return linear.StartPoint.Y;
                    }
                    else if (shape.Fill is RadialGradientBrush)
                    {
                         RadialGradientBrush linear = shape.Fill as RadialGradientBrush;
                         return linear.RadiusY;
                    }
                    else
                         return 0;
               }
               set
               {
                    Shape shape = component.Content as Shape;
                    if (shape.Fill is LinearGradientBrush)
                    {
                         LinearGradientBrush linear = shape.Fill as LinearGradientBrush;
                         // Keeps X and replaces Y. As with X, EndPoint stays put, so the reported
                         // angle shifts.
                         linear.StartPoint = new Point(linear.StartPoint.X, value);
                    }
                    else if (shape.Fill is RadialGradientBrush)
                    {
                         RadialGradientBrush linear = shape.Fill as RadialGradientBrush;
                         // RadiusY is independent of RadiusX, so the two sliders can make the
                         // radial gradient elliptical.
                         linear.RadiusY = value;
                    }

               }
          }

          /// <summary>
          /// Reports and switches the kind of fill. The value comes entirely from the runtime type
          /// of shape.Fill; no separate field is kept.
          /// </summary>
          [Description("gradient 형태")]
          [DisplayName("색 그래디언트 타입")]
          [Category("Gradient 타입")]
          public GRADIENT_TYPE GradientType
          {
               get
               {
                    
                    Shape shape = component.Content as Shape;
                    if (shape.Fill is RadialGradientBrush)
                    {
                         return GRADIENT_TYPE.GRADIENT_RADIAL;
                    }
                    else if (shape.Fill is LinearGradientBrush)
                    {
                         return GRADIENT_TYPE.GRADIENT_LINEAR;
                    }
                    else
                    {
                         return GRADIENT_TYPE.GRADIENT_NONE;
                    }
               }
               set
               {
                    Shape shape = component.Content as Shape;
                    // Any change of type replaces Fill with a new white-to-blue brush, dropping
                    // stop colours and geometry chosen before; GRADIENT_NONE takes a gradient
                    // away (no fill) and leaves any other Fill as it is.
                    if (value == GRADIENT_TYPE.GRADIENT_RADIAL)
                    {
                         // The two-colour constructor places White at offset 0 and Blue at offset
                         // 1, using the default centre and radii.
                         RadialGradientBrush brush = new RadialGradientBrush(Colors.White, Colors.Blue);
                         shape.Fill = brush;
                    }
                    else if (value == GRADIENT_TYPE.GRADIENT_LINEAR)
                    {
                         // The angle constructor starts at (0,0) and points the end along 45
                         // degrees, so BrushAngle reads 45 right after this switch.
                         LinearGradientBrush brush = new LinearGradientBrush(Colors.White,Colors.Blue, 45);
                         shape.Fill = brush;

                    }
                    else if (shape.Fill is GradientBrush)
                    {
                         // After this the colour getters return Transparent and the getter reports
                         // NONE, because Brushes.Transparent is a solid brush.
                         shape.Fill = Brushes.Transparent;
                    }
               }

          }
          /// <summary>
          /// The brush is passed straight through to Shape.Stroke; a null stroke draws no outline.
          /// </summary>
          [Description("경계 색상")]
          [Category("효과")]
          [DisplayName("경계경색")]
          public System.Windows.Media.Brush StrokeBrush
          {
               get { return (component.Content as Shape).Stroke; }
               set { (component.Content as Shape).Stroke = value; }
          }
          /// <summary>
          /// Maps the 0 to 100 slider onto Shape.StrokeThickness in device-independent units.
          /// </summary>
          [DisplayName("경계 두께")]
          [Editor(typeof(SliderPropertyValueEditor), typeof(PropertyValueEditor))]
          [Category("효과")]
          [Description("경계 두께")]
          [NumberRangeAttribute(0, 100, 1)]
          public double BorderWidth
          {
               get { return (component.Content as Shape).StrokeThickness; }
               set { (component.Content as Shape).StrokeThickness = value; }
          }
          /// <summary>
          /// Stores the item in the inherited component field that every property above
          /// dereferences. Rejecting null here makes a bad proxy fail at creation instead of on the
          /// grid's first read.
          /// </summary>
          public ShapePathProxy(DesignerItem component)
          {
               if (component == null)
                    throw new ArgumentNullException("component");

               this.component = component;
          }

     }
     /// <summary>
     /// Edits a video item. Changing the file replaces the MediaElement instead of retargeting it,
     /// and the other properties always act on whatever element is currently in component.Content.
     /// </summary>
     public class MediaProxy : DesignerItemProxy
     {
          [Description("웹 사이트 Uri 선택")]
          [DisplayName("웹 Uri")]
          [Category("데이타")]
          public string WebUri
          {
               // Forwards both ways to MediaFile, so a typed URI goes through the same validation
               // and reload as a file picked in the dialog.
               get { return MediaFile; }
               set { MediaFile = value; }
          }
          [OpenFileDialogOptions("영상파일 (*.wmv,*.asf,*.avi,*.mpeg,*.mpg,*.mp4)|*.wmv;*.avi;*.asf;*.mpeg;*.mpg;*.mp4|모든 파일(*.*)|*.*", Title = "미디어 파일 선택")]
          [Category("데이타")]
          [DisplayName("파일")]
          [Editor(typeof(FileBrowserDialogPropertyValueEditor), typeof(PropertyValueEditor))]
          [Description("Choose file to be attached.")]
          public string MediaFile
          {
               get
               {
                    // Returns the stored path string rather than the element's Source, so it shows
                    // the last value the setter accepted.
                    return component.ContentData;
               }
               set
               {
                    // A relative or malformed path leaves the item and its player as they were.
                    Uri source;
                    if (!Uri.TryCreate(value, UriKind.Absolute, out source))
                         return;
                    // The old player is closed before a replacement is built. Mute, stretch,
                    // opacity and volume are copied across; other settings, such as
                    // RenderTransformOrigin, start at their defaults on the new element.
                    MediaElement media = component.Content as MediaElement;
                    media.Close();
                    MediaElement mediaclone = new MediaElement();

                    // Turning off hit testing lets mouse input pass the player and reach the
                    // elements beneath it.
                    mediaclone.IsHitTestVisible = false;
                    mediaclone.IsMuted = media.IsMuted;
                    mediaclone.Stretch = media.Stretch;
                    mediaclone.Opacity = media.Opacity;
                    mediaclone.Volume = media.Volume;
                    // The new element is installed as Content and registered through SetMedia
                    // before its Source is set. That way the item already holds it when loading
                    // starts, and later SoundVolume or Stretch edits reach this element and not
                    // the closed one.
                    component.Content = mediaclone;
                    component.SetMedia(mediaclone);
                    component.ContentData = value;
                    component.NewMediaAttached = true;
                    mediaclone.Source = source;
                    // The Manual behaviour hands playback control to code, so the explicit Play
                    // call below decides when playback starts.
                    mediaclone.LoadedBehavior = MediaState.Manual;
                    mediaclone.Play();
               }
          }
          /// <summary>
          /// A relative point: (0,0) is the top-left corner and (0.5,0.5) the centre of the element
          /// that rotates.
          /// </summary>
          [Category("효과")]
          [DisplayName("회전 중심 좌표")]
          [Editor(typeof(PointPropertyValueEditor), typeof(PropertyValueEditor))]
          public System.Windows.Point RenderTransformOrigin
          {
               get
               {
                    return (System.Windows.Point)(component.Content as FrameworkElement).GetValue(UIElement.RenderTransformOriginProperty);
               }
               set { (component.Content as FrameworkElement).SetValue(UIElement.RenderTransformOriginProperty, value); }
          }

          /// <summary>
          /// Writes UIElement.Opacity on the current player; the slider runs from 0 to 1.
          /// </summary>
          [Description("0 - 100 %")]
          [Category("효과")]
          [NumberRangeAttribute(0, 1, 0.1)]
          [Editor(typeof(SliderPropertyValueEditor), typeof(PropertyValueEditor))]
          [DisplayName("투명도")]
          public double Opacity { get { return (double)(component.Content as FrameworkElement).GetValue(UIElement.OpacityProperty); }
               set { (component.Content as FrameworkElement).SetValue(UIElement.OpacityProperty, value); }
          }
          /// <summary>
          /// MediaElement.Volume spans 0 to 1, which matches the slider range. The value carries
          /// over when MediaFile swaps the player.
          /// </summary>
          [DisplayName("소리")]
          [Description("소리 조절 0 - 100 %")]
          [NumberRangeAttribute(0, 1, 0.1)]
          [Category("효과")]
          [Editor(typeof(SliderPropertyValueEditor), typeof(PropertyValueEditor))]
          public double SoundVolume { get { return (component.Content as MediaElement).Volume; }
               set { (component.Content as MediaElement).Volume = value; }
          }
          /// <summary>
          /// Passes the Stretch enum straight through. Uniform keeps the video's proportions, and
          /// Fill stretches it to the item.
          /// </summary>
          [Category("효과")]
          [DisplayName("비율유지")]
          [Description("영상 비율 유지 여부")]
          public Stretch UseAspactRatio
          {
               get
               {
                    return (component.Content as MediaElement).Stretch;
               }
               set
               {
                    (component.Content as MediaElement).Stretch = value;
               }
          }
          public MediaProxy(DesignerItem component)
          {
               if (component == null)
                    throw new ArgumentNullException("component");

               this.component = component;
          }
     }
     /// <summary>
     /// Edits an image item. The same pattern applies: every property reads and writes the Image
     /// held in component.Content.
     /// </summary>
     public class ImageProxy : DesignerItemProxy
     {
          [Editor(typeof(FileBrowserDialogPropertyValueEditor), typeof(PropertyValueEditor))]
          [OpenFileDialogOptions("그림 파일 (*.jpg,*.png,*.gif,*.bmp)|*.jpg;*.png;*.gif;*.bmp|모든파일(*.*)|*.*", Title = "그림 파일 선택")]
          [DisplayName("파일")]
          [Description("이미지 파일 선택")]
          public ImageSource MediaFile
          {
               get
               {
                    // Returns the live Source, not ContentData, so the grid shows whatever the
                    // Image currently displays.
                    return (component.Content as Image).Source;  
               }
               set
               {
                    // The source's string form becomes the item's stored path before the Image is
                    // updated. A null value makes ToString throw before either assignment runs.
                    component.ContentData = value.ToString();
                         (component.Content as Image).Source = value;
               }
          }
          /// <summary>
          /// A relative origin point, as in MediaProxy, applied to the Image element.
          /// </summary>
          [Editor(typeof(PointPropertyValueEditor), typeof(PropertyValueEditor))]
          [DisplayName("회전 중심 좌표")]
          [Category("효과")]
          public System.Windows.Point RenderTransformOrigin
          {
               get
               {
                    return (System.Windows.Point)(component.Content as FrameworkElement).GetValue(UIElement.RenderTransformOriginProperty);
               }
               set { (component.Content as FrameworkElement).SetValue(UIElement.RenderTransformOriginProperty, value); }
          }

          /// <summary>
          /// The opacity slider runs from 0 to 1 in 0.1 steps.
          /// </summary>
          [DisplayName("투명도")]
          [NumberRangeAttribute(0, 1, 0.1, 2)]
          [Editor(typeof(SliderPropertyValueEditor), typeof(PropertyValueEditor))]
          [Description("0 - 1")]
          [Category("효과")]
          public double Opacity { get { return (double)(component.Content as FrameworkElement).GetValue(UIElement.OpacityProperty); }
               set { (component.Content as FrameworkElement).SetValue(UIElement.OpacityProperty, value); }
          }
          /// <summary>
          /// Passes Stretch through to the Image; Uniform keeps the picture's proportions.
          /// </summary>
          [Description("영상 비율 유지 여부")]
          [Category("효과")]
          [DisplayName("비율유지")]
          public Stretch UseAspactRatio
          {
               get
               {
                    return (component.Content as Image).Stretch;
               }
               set
               {
                    (component.Content as Image).Stretch = value;
               }
          }
          /// <summary>
          /// Stores the item for the properties above and rejects null.
          /// </summary>
          public ImageProxy(DesignerItem component)
          {
               if (component == null)
                    throw new ArgumentNullException("component");

               this.component = component;
          }
     }
     /// <summary>
     /// Edits a web item. LocalFile and WebUri share one stored string, and the IsLocalFile flag
     /// decides which of the two shows it while the other returns null.
     /// </summary>
     public class WebBrowserProxy : DesignerItemProxy
     {
          /// <summary>
          /// An auto-property held only in this proxy, starting at false. A new proxy therefore
          /// shows ContentData under WebUri until LocalFile is set.
          /// </summary>
          [DisplayName("파일여부")]
          [Description("파일 여부선택")]
          [Category("데이타")]
          public bool IsLocalFile
          { get; set; }
          [Category("데이타")]
          [DisplayName("파일")]
          [OpenFileDialogOptions("웹 파일 (*.html,*.html)|*.html;*.htm|모든파일(*.*)|*.*", Title = "웹 파일 선택")]
          [Description("파일 선택")]
          [Editor(typeof(FileBrowserDialogPropertyValueEditor), typeof(PropertyValueEditor))]
          public string LocalFile
          {
               // Shows the stored path only while the last setter used was LocalFile; otherwise
               // the grid row stays empty.
               get { if (IsLocalFile) return component.ContentData; else return null; }
               // Records the path, marks it as local and navigates. The Uri constructor runs last,
               // so the path and the flag are already updated if it throws on a relative or
               // malformed string.
               set {
                    component.ContentData = value;
                     IsLocalFile = true;
                    (component.Content as WebBrowser).Source = new Uri(value); }
          }
          [Category("데이타")]
          [DisplayName("직접입력")]
          [Description("파일경로 직접입력")]
          public string WebUri
          {
               // The mirror of LocalFile: it shows ContentData only while IsLocalFile is false.
               get { if (!IsLocalFile) return component.ContentData; else return null; }
               // Sets the same ContentData as LocalFile but clears the flag, so the value moves to
               // this row. The browser then navigates to the absolute URI.
               set { component.ContentData = value;
               IsLocalFile = false;
               (component.Content as WebBrowser).Source = new Uri(value); }
          }
          [Category("데이타")]
          [DisplayName("보이기")]
          [Description("보이기")]
          public Visibility MediaVisible{ get { return (component.Content as FrameworkElement).Visibility;}
               // Collapsed and Hidden both hide the browser; only Collapsed also gives up its
               // layout space.
               set { (component.Content as FrameworkElement).Visibility = value; }
          }
          [DisplayName("경계경색")]
          [Description("경계 색상")]
          [Category("효과")]
          public System.Windows.Media.Brush StrokeBrush
          {
               get { return (component.Content as Control).BorderBrush; }
               set { (component.Content as Control).BorderBrush = value; }
          }
          [Editor(typeof(SliderPropertyValueEditor), typeof(PropertyValueEditor))]
          [NumberRangeAttribute(0, 100, 1)]
          [Category("효과")]
          [DisplayName("경계 두께")]
          [Description("경계 두께")]
          public Thickness BorderWidth
          {
               get { return (component.Content as Control).BorderThickness; }
               set { (component.Content as Control).BorderThickness = value; }
          }
          /// <summary>
          /// Stores the item and rejects null.
          /// </summary>
          public WebBrowserProxy(DesignerItem component)
          {
               if (component == null)
                    throw new ArgumentNullException("component");

               this.component = component;
          }
     }

     /// <summary>
     /// Edits an item that shows a Flash file in a WebBrowser. DataUri and WebUri are two editors
     /// for one stored path.
     /// </summary>
     public class FlashProxy : DesignerItemProxy
     {
          [DisplayName("직접입력")]
          [Category("데이타")]
          [Description("파일경로 직접입력")]
          public string WebUri
          {
               get { return component.ContentData; }
               // ContentData is assigned before the Uri is built, so the stored string changes
               // even when the constructor rejects a relative path.
               set { component.ContentData = value;
               (component.Content as WebBrowser).Source = new Uri(value); }
          }
          [DisplayName("파일")]
          [Description("파일 선택")]
          [OpenFileDialogOptions("웹 파일 (*.swf,*)|*.swf|모든파일(*.*)|*.*", Title = "플래시 파일 선택")]
          [Category("데이타")]
          [Editor(typeof(FileBrowserDialogPropertyValueEditor), typeof(PropertyValueEditor))]
          public string DataUri
          {
               // Forwards both ways to WebUri, so a file chosen in the dialog is stored and
               // navigated exactly like a typed URI.
               get { return WebUri; }
               set { WebUri = value; }
          }
          [Description("보이기")]
          [Category("데이타")]
          [DisplayName("보이기")]
          public Visibility MediaVisible { get { return (component.Content as FrameworkElement).Visibility; }
               set { (component.Content as FrameworkElement).Visibility = value; }
          }
          /// <summary>
          /// Stores the item and rejects null.
          /// </summary>
          public FlashProxy(DesignerItem component)
          {
               if (component == null)
                    throw new ArgumentNullException("component");

               this.component = component;
          }
     }

     /// <summary>
     /// The same WebBrowser pattern, for slide-show files: the file dialog row and the typed row
     /// both read and write one ContentData string.
     /// </summary>
     public class PptProxy : DesignerItemProxy
     {
         [Description("파일 선택")]
          [OpenFileDialogOptions("웹 파일 (*.ppt,*.pps)|*.ppt;*.pps|모든파일(*.*)|*.*", Title = "PPT SHOW 파일 선택")]
          [Editor(typeof(FileBrowserDialogPropertyValueEditor), typeof(PropertyValueEditor))]
          [Category("데이타")]
          [DisplayName("파일")]
          public string LocalFile
          {
               // Forwards to WebUri in both directions, so both rows always show the same value.
               get { return WebUri; }
               set { WebUri = value; }
          }
          [Category("데이타")]
          [DisplayName("직접입력")]
          [Description("파일경로 직접입력")]
          public string WebUri
          {
               get { return component.ContentData; }
               // Stores the path first, then navigates the browser to it as an absolute URI.
               set { component.ContentData = value;
               (component.Content as WebBrowser).Source = new Uri(value); }
          }
          [Category("데이타")]
          [DisplayName("보이기")]
          [Description("보이기")]
          public Visibility MediaVisible
          {
               get { return (component.Content as FrameworkElement).Visibility; }
               set { (component.Content as FrameworkElement).Visibility = value; }
          }
          /// <summary>
          /// Stores the item and rejects null.
          /// </summary>
          public PptProxy(DesignerItem component)
          {
               if (component == null)
                    throw new ArgumentNullException("component");

               this.component = component;
          }
     }

     /// <summary>
     /// Loads a XAML file into a Frame item. Unlike the browser proxies, a path that fails to load
     /// is cleared and not kept.
     /// </summary>
     public class XamlProxy : DesignerItemProxy
     {

          [Category("데이타")]
          [OpenFileDialogOptions("xaml 파일 (*.xaml)|*.xaml|모든파일(*.*)|*.*", Title = "XAML 파일 선택")]
          [Description("파일 선택")]
          [Editor(typeof(FileBrowserDialogPropertyValueEditor), typeof(PropertyValueEditor))]
          [DisplayName("파일")]
          public string LocalFile
          {
               // Forwards to WebUri, so a file picked in the dialog goes through the same try
               // block.
               get { return WebUri; }
               set { WebUri = value; }
          }
          [Category("데이타")]
          [DisplayName("직접입력")]
          [Description("파일경로 직접입력")]
          public string WebUri
          {
               get { return component.ContentData; }
               set { component.ContentData = value;
                // Any exception while building the Uri or setting Frame.Source resets both the
                // Frame and ContentData to null. A relative string such as "page.xaml" fails
                // absolute parsing, so the getter then returns null.
                try
                    {
                         (component.Content as Frame).Source = new Uri(component.ContentData);
                    }
                    catch (Exception)
                    {
                         (component.Content as Frame).Source = null;
                         component.ContentData = null;
                    }
               }
          }
         

          [Description("보이기")]
          [Category("데이타")]
          [DisplayName("보이기")]
          public Visibility MediaVisible
          {
               // Visibility of the Frame element itself, as in the browser proxies.
               get { return (component.Content as FrameworkElement).Visibility; }
               set { (component.Content as FrameworkElement).Visibility = value; }
          }

          [Description("0 - 100 %")]
          [DisplayName("투명도")]
          [Editor(typeof(SliderPropertyValueEditor), typeof(PropertyValueEditor))]
          [Category("효과")]
          [NumberRangeAttribute(0, 1, 0.1)]
          public double Opacity
          {
               // Opacity of the Frame, in the range 0 to 1 from the slider.
               get { return (double)(component.Content as FrameworkElement).GetValue(UIElement.OpacityProperty); }
               set { (component.Content as FrameworkElement).SetValue(UIElement.OpacityProperty, value); }
          }
          /// <summary>
          /// Stores the item and rejects null.
          /// </summary>
          public XamlProxy(DesignerItem component)
          {
               if (component == null)
                    throw new ArgumentNullException("component");

               this.component = component;
          }
     }
}
