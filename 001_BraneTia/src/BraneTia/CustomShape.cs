/*
 * Defines ink strokes and live renderers for several brush styles: pressure-sized, path-styled,
 * plain spaced segments (named animation here), dotted, dashed and airbrush. Each stroke class
 * derives from CustomStroke, which tags the stroke with a MyBrushTypes value stored as stroke
 * property data, and overrides DrawCore to redraw itself from its stylus points. Each
 * DynamicRenderer subclass draws a similar look while input arrives. OnStylusDown resets the
 * previous point and builds the pen, then OnDraw receives batches of points and continues from the
 * remembered point, so OnStylusDown must run before OnDraw. AirBrushRenderer also collects its
 * sprayed dots and turns them into a Stroke in OnStylusUp.
 */
using System;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Input.StylusPlugIns;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BraneTia
{
    /// <summary>
    /// Represents a custom stroke that automatically serializes its properties
    /// with the StrokeCollection.
    /// </summary>
    public class CustomStroke : Stroke
    {
        #region Construction
        /// <summary>
        /// Use this constructor when creating a new stroke from mouse or stylus input.
        /// </summary>
        /// <param name="points"></param>
        public CustomStroke(StylusPointCollection points)
            : base(points)
        {
        }

        #endregion
        /// <summary>
        /// Property-data key under which the brush type is stored on the stroke; being static, the
        /// same id is shared by every stroke type.
        /// </summary>
        public static Guid MyBurshTypePropDataId = new Guid("1F000000-0000-0000-0000-000000000001");
        /// <summary>
        /// Brush type tag written by each derived constructor. The getter expects the value to have
        /// been added first, since Stroke.GetPropertyData throws for an id the stroke does not
        /// hold.
        /// </summary>
        public MyBrushTypes MyBrushType
        {
            get
            {
                return (MyBrushTypes)(this.GetPropertyData(MyBurshTypePropDataId));
            }
            set
            {
                // Stored as Int32 rather than as the enum, because stroke property data accepts
                // only a fixed set of value types; the getter casts it back.
                this.AddPropertyData(MyBurshTypePropDataId, (Int32)value);
            }
        }
    }

    public class PressureStroke : CustomStroke
    {
        /// <summary>
        /// Each stroke gets its own brush instance; the field initializer runs before the
        /// constructor body, so the constructor can set its color.
        /// </summary>
        SolidColorBrush strokeBrush = PressureRenderer.CreatePressureBrush();
        /// <summary>
        /// Builds a pressure-sized stroke drawn in color c; width becomes the starting pen
        /// thickness that DrawCore reads back from DrawingAttributes.Width.
        /// </summary>
        public PressureStroke(StylusPointCollection points, Color c, double width)
            : base(points)
        {
            this.MyBrushType = MyBrushTypes.PressureBrush;
            strokeBrush.Color = c;
            this.DrawingAttributes.Width = width;
            this.DrawingAttributes.Color = c;
        }

        /// <summary>
        /// Redraws the stroke as round-capped segments whose thickness follows pen pressure. The
        /// drawingAttributes argument is not read; color comes from strokeBrush and the starting
        /// thickness from this stroke's own DrawingAttributes.Width.
        /// </summary>
        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            // Start point at negative infinity, so the distance to the first stylus point is
            // infinite and that point always passes the distance check below.
            System.Windows.Point prevPoint = new Point(Double.NegativeInfinity, Double.NegativeInfinity);
            double prevRadius = DrawingAttributes.Width;

            for (int i = 0; i < this.StylusPoints.Count; i++)
            {
                Point curPoint = (Point)this.StylusPoints[i];
                Vector v = Point.Subtract(prevPoint, curPoint);

                // Points within 4 units of the last drawn point are skipped, and the next drawn
                // segment spans over them.
                if (v.Length > 4)
                {
                    Double radius;
                    // Above half pressure, thickness is pressure times 10, so 0.8 gives 8;
                    // otherwise a shorter jump gives a thicker line, so a 6-unit jump gives 14 - 6
                    // = 8.
                    if (StylusPoints[i].PressureFactor > 0.5)
                        radius = this.StylusPoints[i].PressureFactor * 10;
                    else
                        radius = 14 - v.Length;

                    // Thickness moves exactly 1 per segment toward the target, whatever the gap:
                    // with prevRadius 5, a target of 8 becomes 6 and a target of 3 becomes 4; only
                    // an equal target is kept as is.
                    if (radius > prevRadius)
                        radius = prevRadius + 1.0;
                    else if (radius < prevRadius)
                        radius = prevRadius - 1.0;

                    // Floor of 2 after the step rule; for example prevRadius 2 and any smaller
                    // target give 1, which is raised back to 2.
                    if (radius <= 2) radius = 2;

                    // A new pen per segment is needed because each segment may have a different
                    // thickness; round caps and joins cover the seams where segments meet.
                    Pen pen = new Pen(strokeBrush, radius);
                    pen.StartLineCap = PenLineCap.Round;
                    pen.EndLineCap = PenLineCap.Round;
                    pen.LineJoin = PenLineJoin.Round;

                    drawingContext.DrawLine(pen, prevPoint, curPoint);

                    // Only a drawn point becomes the next start, so skipped points do not restart
                    // the distance measurement.
                    prevPoint = curPoint;
                    prevRadius = radius;
                }
            }

        }
    }

    /// <summary>
    /// Stroke whose look is copied from a reference Path: its Stroke brush, StrokeThickness, dash
    /// array and end caps.
    /// </summary>
    public class CustomPathStroke : CustomStroke
    {
        Path mRefPenPath;
        /// <summary>
        /// DrawCore reads the Path's settings on every call, so changing this property or the
        /// Path's stroke settings changes how the stroke is drawn next time.
        /// </summary>
        public Path RefPenPath
        {
            get
            {
                return mRefPenPath;
            }
            set
            {
                mRefPenPath = value;
            }
        }
        public CustomPathStroke(StylusPointCollection points, Path path)
            : base(points)
        {
            MyBrushType = MyBrushTypes.CustomPathBrush;
            mRefPenPath = path;
        }

        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            System.Windows.Point PrevPoint = new Point(Double.NegativeInfinity, Double.NegativeInfinity);
            // RefPenPath must be set before drawing, since its properties are read directly here.
            Pen pen = new Pen(RefPenPath.Stroke, RefPenPath.StrokeThickness);
            pen.DashStyle = new DashStyle();

            // Dash lengths come from the Path's StrokeDashArray and, as with any WPF DashStyle,
            // are scaled by the pen thickness.
            pen.DashStyle.Dashes = RefPenPath.StrokeDashArray;
            pen.StartLineCap = RefPenPath.StrokeStartLineCap;
            pen.EndLineCap = RefPenPath.StrokeEndLineCap;

            for (int i = 0; i < this.StylusPoints.Count; i++)
            {
                Point curPoint = (Point)this.StylusPoints[i];
                Vector v = Point.Subtract(PrevPoint, curPoint);

                // A segment is drawn only to a point more than twice the width from the last drawn
                // point; with width 3, points closer than 6 are skipped. This threshold uses the
                // drawingAttributes argument, while the pen comes from the Path.
                if (v.Length > drawingAttributes.Width * 2)
                {
                    drawingContext.DrawLine(pen, PrevPoint, curPoint);
                    PrevPoint = curPoint;
                }
            }
        }
    }

    /// <summary>
    /// Live counterpart of CustomPathStroke: draws path-styled segments while the stylus moves.
    /// </summary>
    public class CustomPathRenderer : DynamicRenderer
    {

        /// <summary>
        /// Last drawn point, kept across OnDraw calls so each batch continues from where the
        /// previous one ended; reset in OnStylusDown.
        /// </summary>
        private Point prevPoint;
        private Path mRefPenPath;
        /// <summary>
        /// Pen for the current stroke, created in OnStylusDown.
        /// </summary>
        private Pen myPen;

        public CustomPathRenderer(Path path)
            : base()
        {
            mRefPenPath = path;
        }

        protected override void OnDraw(DrawingContext drawingContext,
            StylusPointCollection stylusPoints, Geometry geometry,Brush fillBrush)
        {
            // The brush passed in for this batch replaces the Path's brush, so live segments use
            // fillBrush while thickness, dashes and caps stay from the Path.
            myPen.Brush = fillBrush;

            for (int i = 0; i < stylusPoints.Count; i++)
            {
                Point curPoint = (Point)stylusPoints[i];
                Vector v = Point.Subtract(prevPoint, curPoint);

                // Same spacing rule as CustomPathStroke, but measured with the renderer's own
                // DrawingAttributes width.
                if (v.Length > DrawingAttributes.Width * 2)
                {
                    drawingContext.DrawLine(myPen, prevPoint, curPoint);
                    prevPoint = curPoint;
                }
            }
        }

        protected override void OnStylusDown(RawStylusInput rawStylusInput)
        {
            prevPoint = new Point(Double.NegativeInfinity, Double.NegativeInfinity);
            // Without a reference Path the pen falls back to the renderer's color and width, with
            // no dashes.
            if (mRefPenPath != null)
            {
                myPen = new Pen(mRefPenPath.Stroke, mRefPenPath.StrokeThickness);
                myPen.DashStyle = new DashStyle();
                myPen.DashStyle.Dashes = mRefPenPath.StrokeDashArray;
                myPen.StartLineCap = mRefPenPath.StrokeStartLineCap;
                myPen.EndLineCap = mRefPenPath.StrokeEndLineCap;
            }
            else
            {
                myPen = new Pen();
                myPen.Brush = new SolidColorBrush(DrawingAttributes.Color);
                myPen.Thickness = DrawingAttributes.Width;
            }

            // Be sure to call the base class
            base.OnStylusDown(rawStylusInput);
        }
    }

    /// <summary>
    /// 派生自Stroke，对Stroke Render修改，实现绘制动画
    /// </summary>
    public class Animationtroke : CustomStroke
    {
        /// <summary>
        /// Last drawn point, reset at the start of each DrawCore call.
        /// </summary>
        private Point prevPoint;
        public Animationtroke(StylusPointCollection points)
            : base(points)
        {
            // Tags the stroke as AnimationBrush; color and width come from the DrawingAttributes
            // the stroke already has.
            this.MyBrushType = MyBrushTypes.AnimationBrush;
        }

        /// <summary>
        /// Draws straight segments only to points more than twice the width from the last drawn
        /// one, using this stroke's own DrawingAttributes rather than the argument. With width 2, a
        /// point 3 units away is skipped and one 5 units away ends a segment.
        /// </summary>
        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            prevPoint = new Point(Double.NegativeInfinity, Double.NegativeInfinity);
            SolidColorBrush renderBrush;
            renderBrush = new SolidColorBrush(DrawingAttributes.Color);
            // The pen keeps its default flat caps, so segment ends are square rather than round as
            // in PressureStroke.
            Pen aPen = new Pen(renderBrush, DrawingAttributes.Width);

            for (int i = 0; i < this.StylusPoints.Count; i++)
            {
                Point curPoint = (Point)this.StylusPoints[i];
                Vector v = Point.Subtract(prevPoint, curPoint);

                if (v.Length > DrawingAttributes.Width * 2)
                {
                    drawingContext.DrawLine(aPen, prevPoint, curPoint);
                    prevPoint = curPoint;
                }
            }

        }
    }

    /// <summary>
    /// 派生自DynamicRenderer，对Stroke DynamicRenderer修改，实现绘制动画
    /// </summary>
    public class AnimationStrokeRenderer : DynamicRenderer
    {
        private Point prevPoint;
        Path mRefPenPath;
        private Pen myPen;

        public AnimationStrokeRenderer()
            : base()
        {
        }

        /// <summary>
        /// Draws each batch with the same spacing rule as Animationtroke, recoloring the pen with
        /// the batch's fillBrush.
        /// </summary>
        protected override void OnDraw(DrawingContext drawingContext,
            StylusPointCollection stylusPoints, Geometry geometry,Brush fillBrush)
        {
            myPen.Brush = fillBrush;
            for (int i = 0; i < stylusPoints.Count; i++)
            {
                Point curPoint = (Point)stylusPoints[i];
                Vector v = Point.Subtract(prevPoint, curPoint);

                if (v.Length > DrawingAttributes.Width * 2)
                {
                    drawingContext.DrawLine(myPen, prevPoint, curPoint);
                    prevPoint = curPoint;
                }
            }
        }

        protected override void OnStylusDown(RawStylusInput rawStylusInput)
        {
            prevPoint = new Point(Double.NegativeInfinity, Double.NegativeInfinity);
            // A new pen for each stroke, so color and width changes made between strokes take
            // effect.
            myPen = new Pen(new SolidColorBrush(DrawingAttributes.Color), DrawingAttributes.Width);
            // Be sure to call the base class
            base.OnStylusDown(rawStylusInput);
        }
    }

    #region PressRenderer
    /// <summary>
    /// Live counterpart of PressureStroke using the same thickness rules; prevPoint and prevRadius
    /// carry over between OnDraw batches.
    /// </summary>
    public class PressureRenderer : DynamicRenderer
    {
        private SolidColorBrush renderBrush;
        private Point prevPoint;
        private Double prevRadius = 1.0;

        // Constructor for the renderer
        public PressureRenderer()
            : base()
        {
            renderBrush = CreatePressureBrush();
        }

        // Method to build the brush that will be used by the renderer
        internal static SolidColorBrush CreatePressureBrush()
        {
            SolidColorBrush solidColorBrush = new SolidColorBrush();
            return solidColorBrush;
        }

        protected override void OnDraw(DrawingContext drawingContext,
            StylusPointCollection stylusPoints, Geometry geometry, Brush fillBrush)
        {
            for (int i = 0; i < stylusPoints.Count; i++)
            {
                Point curPoint = (Point)stylusPoints[i];
                Vector v = Point.Subtract(prevPoint, curPoint);

                if (v.Length > 4)
                {
                    Double radius;
                    // Same rule as PressureStroke.DrawCore: pressure times 10 above 0.5, otherwise
                    // 14 minus the jump length, then stepped by 1 and floored at 2.
                    if (stylusPoints[i].PressureFactor > 0.5)
                        radius = stylusPoints[i].PressureFactor * 10;
                    else
                        radius = 14 - v.Length;

                    if (radius > prevRadius)
                        radius = prevRadius + 1.0;
                    else if (radius < prevRadius)
                        radius = prevRadius - 1.0;

                    if (radius <= 2) radius = 2;

                    // The live color comes from the fillBrush supplied with each batch.
                    Pen pen = new Pen(fillBrush, radius);
                    pen.StartLineCap = PenLineCap.Round;
                    pen.EndLineCap = PenLineCap.Round;
                    pen.LineJoin = PenLineJoin.Round;//线段连接点用圆弧衔接

                    drawingContext.DrawLine(pen, prevPoint, curPoint);
                    prevPoint = curPoint;
                    prevRadius = radius;
                }
            }
        }
        // OnStylusDown event handler
        protected override void OnStylusDown(RawStylusInput rawStylusInput)
        {
            prevPoint = new Point(Double.NegativeInfinity, Double.NegativeInfinity);
            // Starting thickness equals the width, the same starting value PressureStroke.DrawCore
            // reads, so live and stored strokes begin alike.
            prevRadius = DrawingAttributes.Width;

            // Be sure to call the base class
            base.OnStylusDown(rawStylusInput);
        }
    }
    #endregion
    #region DottedLine Renderer
    /// <summary>
    /// Stroke drawn as a dotted line joining consecutive stylus points.
    /// </summary>
    public class DottedStroke : CustomStroke
    {
        SolidColorBrush strokeBrush = DottedLineRenderer.CreateBrush();
        /// <summary>
        /// Default thickness of 2, replaced by the constructor's width.
        /// </summary>
        private double lineWidth = 2.0;
        public DottedStroke(StylusPointCollection points, Color c, double width)
            : base(points)
        {
            this.MyBrushType = MyBrushTypes.DottedLineBrush;
            strokeBrush.Color = c;
            lineWidth = width;
            this.DrawingAttributes.Color = c;
            this.DrawingAttributes.Width = lineWidth;
        }

        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            System.Windows.Point prevPoint = new Point(Double.NegativeInfinity, Double.NegativeInfinity);

            Pen pen = new Pen(strokeBrush, lineWidth);
            // DashStyles.Dot with round dash caps gives round dots whose size follows the pen
            // thickness lineWidth.
            pen.DashStyle = DashStyles.Dot;
            pen.DashCap = PenLineCap.Round;

            // Every point ends a segment; unlike the pressure and path strokes there is no
            // distance check.
            for (int i = 0; i < this.StylusPoints.Count; i++)
            {
                Point curPoint = (Point)this.StylusPoints[i];
                Vector v = Point.Subtract(prevPoint, curPoint);

                drawingContext.DrawLine(pen, prevPoint, curPoint);
                prevPoint = curPoint;

            }
        }
    }


    /// <summary>
    /// Live counterpart of DottedStroke; the pen is built once per stroke and only its brush
    /// changes per batch.
    /// </summary>
    public class DottedLineRenderer : DynamicRenderer
    {
        private SolidColorBrush renderBrush;
        private Point prevPoint;
        private Pen pen;
        private Double prevRadius = 1.0;

        // Constructor for the renderer
        public DottedLineRenderer()
            : base()
        {
            renderBrush = CreateBrush();
        }

        // Method to build the brush that will be used by the renderer
        internal static SolidColorBrush CreateBrush()
        {
            SolidColorBrush solidColorBrush = new SolidColorBrush();
            return solidColorBrush;
        }
        protected override void OnDraw(DrawingContext drawingContext,
            StylusPointCollection stylusPoints, Geometry geometry, Brush fillBrush)
        {
            pen.Brush = fillBrush;

            for (int i = 0; i < stylusPoints.Count; i++)
            {
                Point curPoint = (Point)stylusPoints[i];
                Vector v = Point.Subtract(prevPoint, curPoint);

                drawingContext.DrawLine(pen, prevPoint, curPoint);
                prevPoint = curPoint;
            }
        }

        // OnStylusDown event handler
        protected override void OnStylusDown(RawStylusInput rawStylusInput)
        {
            prevPoint = new Point(Double.NegativeInfinity, Double.NegativeInfinity);
            prevRadius = DrawingAttributes.Width;
            // The pen takes its thickness from the renderer's width; its brush is assigned in
            // OnDraw.
            pen = new Pen();
            pen.Thickness = DrawingAttributes.Width;
            pen.DashStyle = DashStyles.Dot;
            pen.DashCap = PenLineCap.Round;
            base.OnStylusDown(rawStylusInput);
        }
    }
    #endregion
    #region DashedLine Renderer
    /// <summary>
    /// Same as DottedStroke but drawn with DashStyles.Dash and flat dash caps.
    /// </summary>
    public class DashedStroke : CustomStroke
    {
        SolidColorBrush strokeBrush = DashedLineRenderer.CreateBrush();
        private double lineWidth = 2.0;
        public DashedStroke(StylusPointCollection points, Color c, double width)
            : base(points)
        {
            this.MyBrushType = MyBrushTypes.DashedLineBrush;
            strokeBrush.Color = c;
            lineWidth = width;
            this.DrawingAttributes.Color = c;
            this.DrawingAttributes.Width = lineWidth;
        }

        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            System.Windows.Point prevPoint = new Point(Double.NegativeInfinity, Double.NegativeInfinity);

            Pen pen = new Pen(strokeBrush, lineWidth);
            pen.DashStyle = DashStyles.Dash;
            pen.DashCap = PenLineCap.Flat;

            for (int i = 0; i < this.StylusPoints.Count; i++)
            {
                Point curPoint = (Point)this.StylusPoints[i];
                Vector v = Point.Subtract(prevPoint, curPoint);

                drawingContext.DrawLine(pen, prevPoint, curPoint);
                prevPoint = curPoint;

            }
        }
    }


    public class DashedLineRenderer : DynamicRenderer
    {
        private SolidColorBrush renderBrush;
        private Point prevPoint;
        private Pen pen;
        private Double prevRadius = 1.0;

        // Constructor for the renderer
        public DashedLineRenderer()
            : base()
        {
            renderBrush = CreateBrush();
            // Set once at construction on the renderer's DrawingAttributes; OnStylusDown later
            // reads only the width from them.
            DrawingAttributes.IgnorePressure = true;
            DrawingAttributes.FitToCurve = true;
        }

        // Method to build the brush that will be used by the renderer
        internal static SolidColorBrush CreateBrush()
        {
            SolidColorBrush solidColorBrush = new SolidColorBrush();
            return solidColorBrush;
        }

        protected override void OnDraw(DrawingContext drawingContext,
            StylusPointCollection stylusPoints, Geometry geometry, Brush fillBrush)
        {
            for (int i = 0; i < stylusPoints.Count; i++)
            {
                Point curPoint = (Point)stylusPoints[i];
                Vector v = Point.Subtract(prevPoint, curPoint);
                pen.Brush = fillBrush;
                drawingContext.DrawLine(pen, prevPoint, curPoint);
                prevPoint = curPoint;
            }
        }

        // OnStylusDown event handler
        protected override void OnStylusDown(RawStylusInput rawStylusInput)
        {
            prevPoint = new Point(Double.NegativeInfinity, Double.NegativeInfinity);
            Double radius = DrawingAttributes.Width;
            pen = new Pen();
            pen.Thickness = DrawingAttributes.Width;
            pen.DashStyle = DashStyles.Dash;
            pen.DashCap = PenLineCap.Flat;
            base.OnStylusDown(rawStylusInput);
        }
    }

    #endregion
    #region AirBrush

    /// <summary>
    /// Airbrush stroke type; the constructor tags it AirBrush and keeps the stroke it is given.
    /// </summary>
    public class AirBrushStroke : CustomStroke
    {
        Stroke mCurStroke;
        SolidColorBrush strokeBrush = PressureRenderer.CreatePressureBrush();
        public AirBrushStroke(StylusPointCollection points, Stroke customStoke)
            : base(points)
        {
            this.MyBrushType = MyBrushTypes.AirBrush;
            mCurStroke = customStoke;
        }

        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
        }
    }


    /// <summary>
    /// Sprays random single-pixel dots near each stylus point while drawing and records them, so a
    /// stroke built from the dots can be fetched after the stylus lifts.
    /// </summary>
    public class AirBrushRenderer : DynamicRenderer
    {
        private SolidColorBrush renderBrush;
        private Point prevPoint;
        private Stroke curStroke;
        /// <summary>
        /// Positions of every dot sprayed since the last stylus down; created in OnStylusDown,
        /// which must run before OnDraw adds to it.
        /// </summary>
        private StylusPointCollection mCustomStylusPoints;

        /// <summary>
        /// Returns the dot stroke built in OnStylusUp, or null from a stylus down until the next
        /// stylus up.
        /// </summary>
        public Stroke GetCustomStroke()
        {
            return curStroke;
        }
        private Double prevRadius = 1.0;
        public AirBrushRenderer()
            : base()
        {
            renderBrush = CreatePressureBrush();
        }
        internal static SolidColorBrush CreatePressureBrush()
        {
            SolidColorBrush solidColorBrush = new SolidColorBrush();
            return solidColorBrush;
        }
        protected override void OnDraw(DrawingContext drawingContext,
            StylusPointCollection stylusPoints, Geometry geometry, Brush fillBrush)
        {
            Pen pen = new Pen(fillBrush, DrawingAttributes.Width);

            Random random = new Random();
            for (int i = 0; i < stylusPoints.Count; i++)
            {
                Point curPoint = (Point)stylusPoints[i];
                Vector v = Point.Subtract(prevPoint, curPoint);
                double tempX;
                double tempY;
                // Dots per point are Width + 4, and each is offset by 0 to (int)Width + 3 in x and
                // 0 to (int)Height + 3 in y, so the spray lies right of and below the point. With
                // Width and Height 3, 7 dots fall in a 7-by-7 area starting at the point.
                for (int j = 0; j < DrawingAttributes.Width + 4; j++)
                {
                    tempX = curPoint.X + random.Next((int)(DrawingAttributes.Width) + 4);
                    tempY = curPoint.Y + random.Next((int)(DrawingAttributes.Height) + 4);
                    // Each dot is a 1-by-1 rectangle filled with the batch brush and drawn with no
                    // outline.
                    drawingContext.DrawRectangle(fillBrush, null, new Rect(tempX, tempY, 1, 1));
                    prevPoint = curPoint;
                    // Recording the dot positions, not the stylus points, is what makes the final
                    // stroke follow the spray.
                    mCustomStylusPoints.Add(new StylusPoint(tempX, tempY));
                }
            }
        }

        // OnStylusDown event handler
        protected override void OnStylusDown(RawStylusInput rawStylusInput)
        {
            // Starts from the first point of the raw input.
            prevPoint = (Point)rawStylusInput.GetStylusPoints()[0];
            prevRadius = DrawingAttributes.Width;
            mCustomStylusPoints = new StylusPointCollection();
            // Cleared so GetCustomStroke returns null until this stroke ends.
            curStroke = null; 
            base.OnStylusDown(rawStylusInput);
        }

        protected override void OnStylusUp(RawStylusInput rawStylusInput)
        {
            // Cloned so turning on FitToCurve affects only the new stroke, not the renderer's own
            // attributes.
            DrawingAttributes drawingAttorbites = this.DrawingAttributes.Clone();
            drawingAttorbites.FitToCurve = true;
            // Builds a plain Stroke from the collected dot points; it is only stored for
            // GetCustomStroke and is not added to any collection here.
            curStroke = new System.Windows.Ink.Stroke(mCustomStylusPoints, drawingAttorbites);
            base.OnStylusUp(rawStylusInput);
        }
    }
    #endregion
}
