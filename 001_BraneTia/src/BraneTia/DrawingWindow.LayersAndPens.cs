/*
 * Drives the drawing window's board navigation, its layers, its pen and colour tools and its
 * window mode. The arrow buttons work by press and hold: a press does one step at once, captures
 * the mouse and starts a DispatcherTimer in repeatTimer that repeats the step from moveDx/moveDy
 * until the matching mouse-up stops it. Each layer is a DrawingCanvas inside a DesignerItem frame
 * on the main canvas. Layers are kept in mDCans and shown as toggle buttons in wpSubBoardCtrl.
 * curDcan is the active layer: width, colour, shape and gesture handlers act on it and on
 * DrawingItemAdorner.SelectedItems, while mode and pen handlers apply to every layer in mDCans.
 * Most tool handlers return early until a layer exists, so CreateNewLayer must have run first.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Ink;
using System.Windows.Data;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using Path = System.Windows.Shapes.Path;


namespace BraneTia
{
    /// <summary>
    /// Interaction logic for DrawingWindow.xaml
    /// </summary>
    public partial class DrawingWindow : Window
    {
        /// <summary>
        /// The window's two modes. The CurrentWindowMode setter applies them: TRANSPARENT shows the
        /// designer grid for drawing, and DESKTOP hides it.
        /// </summary>
        public enum MYBOARD_MODE 
        { 
            TRANSPARENT,
            DESKTOP
        }
        
        /// <summary>
        /// Press handler for the zoom-out button. It plays one zoom-out animation around the centre
        /// of the view, then keeps a 200 ms timer running until rndZoomOutMouseUp stops it.
        /// </summary>
        private void rndZoomOutMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The centre of the visible viewport in the scroll content's coordinates, for example
            // offset 400 with a viewport width of 800 gives x = 800. It becomes the animation's
            // centre point.
            Point midPoint = new Point(
                zoomView.HorizontalOffset + zoomView.ViewportWidth / 2,
                zoomView.VerticalOffset + zoomView.ViewportHeight / 2);
            // The animation runs on the main canvas with a duration argument of 1000 and is
            // centred on the view's midpoint.
            MyAnimation ani = new MyAnimation(null, canvas, 1000, midPoint);
            ani.StartAnimation("SlideZoomOut");
            ((FrameworkElement)sender).CaptureMouse();
            // The timer lives in the shared repeatTimer field, and the mouse-up handler stops it
            // and sets it back to null. Capturing the mouse on the button above ensures that
            // mouse-up still reaches the button when the pointer leaves it while pressed.
            this.repeatTimer = new System.Windows.Threading.DispatcherTimer();
            this.repeatTimer.Interval = TimeSpan.FromMilliseconds(200);
            this.repeatTimer.Tick += new EventHandler(repeatZoomOutTimer);
            this.repeatTimer.Start();
        }

        private void rndZoomOutMouseUp(object sender, MouseButtonEventArgs e)
        {
            // A mouse-up with no running timer, for example one that follows a press elsewhere,
            // does nothing.
            if (null == this.repeatTimer) return;

            ((FrameworkElement)sender).ReleaseMouseCapture();
            // Removing a newly created delegate works because delegates to the same method on the
            // same instance compare equal. This detaches the handler that the press attached.
            this.repeatTimer.Tick -= new EventHandler(repeatZoomOutTimer);
            this.repeatTimer.Stop();
            // Setting the field to null makes any later mouse-up return early until the next press
            // creates a new timer.
            this.repeatTimer = null;
        }

        /// <summary>
        /// Press handler for the right arrow. A negative dx moves the board left under the view,
        /// which shows more of its right side. At the right edge the board grows there by 3 units
        /// per step.
        /// </summary>
        private void rndMoveRightMousePress(object sender, MouseButtonEventArgs e)
        {
            // expand canvas to the right
            this.moveDx = -3;
            // moveDx/moveDy are stored in fields so that repeatMoveTimer repeats exactly this step
            // on each tick until the mouse-up.
            this.moveDy = 0;
            ExtendCanvas(this.moveDx, this.moveDy);
            // sender may be null, so the step can also be started from code without capturing the
            // mouse.
            if (sender != null)
                ((FrameworkElement)sender).CaptureMouse();
            this.repeatTimer = new System.Windows.Threading.DispatcherTimer();
            // The repeat rate comes from the repeatInterval field, unlike the fixed 200 ms used
            // for zoom.
            this.repeatTimer.Interval = TimeSpan.FromMilliseconds(this.repeatInterval);
            this.repeatTimer.Tick += new EventHandler(repeatMoveTimer);
            this.repeatTimer.Start();
        }

        /// <summary>
        /// Ends the repeated step. It releases the capture taken at press and discards the timer,
        /// so the next press starts a new one.
        /// </summary>
        private void rndMoveRightMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (null == this.repeatTimer) return;
            if (sender != null)
                ((FrameworkElement)sender).ReleaseMouseCapture();
            this.repeatTimer.Stop();
            this.repeatTimer = null;
        }

        /// <summary>
        /// Timer tick: repeats the last arrow step with the stored moveDx/moveDy.
        /// </summary>
        private void repeatMoveTimer(object sender, EventArgs args)
        {
            ExtendCanvas(this.moveDx, this.moveDy);
        }

        #region 칠판 늘리기 (navigator arrows)
        /// <summary>
        /// One step of a navigator arrow: the board moves by (dx, dy) under the view, a positive dx
        /// showing more of its left side and a negative one more of its right side (dy likewise,
        /// top and bottom). Where the view already is at the board's edge, the board grows there by
        /// the step, up to AppConfig.CanvasMaxWidth/MaxHeight and unless that size is frozen;
        /// growing at the left or top moves the strokes and items by the step, so they keep their
        /// place and the new strip opens before them.
        /// </summary>
        private void ExtendCanvas(double dx, double dy)
        {
            // Growth is worked out per axis from the view's current scroll position, before any
            // size change. An axis with a zero step gets zero growth.
            double growX = CanvasGrowth(dx, zoomView.HorizontalOffset, zoomView.ScrollableWidth,
                                        canvas.Width, AppConfig.CanvasMaxWidth, AppConfig.CanvasHorizSizeFreeze);
            double growY = CanvasGrowth(dy, zoomView.VerticalOffset, zoomView.ScrollableHeight,
                                        canvas.Height, AppConfig.CanvasMaxHeight, AppConfig.CanvasVertSizeFreeze);
            // Example: a right-arrow step (dx = -3) with the view at the right end, width 1500 and
            // maximum 2000, gives growX = 3, so the width becomes 1503 and shiftX stays 0.
            canvas.Width += growX;
            canvas.Height += growY;

            // Only growth at the left or top (a positive step) moves the content. Growth at the
            // right or bottom adds space after it and leaves everything in place.
            double shiftX = (dx > 0) ? growX : 0;
            double shiftY = (dy > 0) ? growY : 0;
            if (shiftX != 0 || shiftY != 0)
            {
                // One translation matrix moves all ink strokes, and the loop below moves the
                // framed layers and other children by the same amount, so ink and items stay
                // aligned.
                Matrix shift = new Matrix();
                shift.Translate(shiftX, shiftY);
                // The false argument leaves stylus tip shapes untransformed, so pen tips keep
                // their shape and only positions move.
                canvas.Strokes.Transform(shift, false);
                foreach (UIElement child in canvas.Children)
                {
                    double left = InkCanvas.GetLeft(child);
                    double top = InkCanvas.GetTop(child);
                    // A child with no position set reads as NaN. It is treated as 0 so that the
                    // shift gives a real coordinate instead of carrying NaN forward.
                    InkCanvas.SetLeft(child, (double.IsNaN(left) ? 0 : left) + shiftX);
                    InkCanvas.SetTop(child, (double.IsNaN(top) ? 0 : top) + shiftY);
                }
            }

            // What the growth at the left or top did not show, scrolling shows.
            zoomView.ScrollToHorizontalOffset(zoomView.HorizontalOffset - dx + shiftX);
            // The scroll target is the old offset minus the step plus any shift. Example: a left
            // step (dx = 3) at offset 0 with full growth gives 0 - 3 + 3 = 0, so the view stays
            // put and shows the new strip. Away from the edge, growth is 0 and the view scrolls to
            // offset - 3.
            zoomView.ScrollToVerticalOffset(zoomView.VerticalOffset - dy + shiftY);
        }

        /// <summary>
        /// Growth of the board along one axis for a step: the step's length when the view is at the
        /// edge the step opens (offset 0 for a positive step, the end for a negative one), cut to
        /// the maximum size; nothing when the size is frozen.
        /// </summary>
        private static double CanvasGrowth(double step, double offset, double scrollable,
                                           double size, int maxSize, bool frozen)
        {
            // A positive step opens the start edge, so the view must be at offset 0 or less. A
            // negative step opens the end edge, so the view must be at or past the scrollable
            // extent.
            bool atEdge = (step > 0) ? offset <= 0 : offset >= scrollable;
            if (step == 0 || frozen || !atEdge)
                return 0;
            // Growth is the step's length cut to the room left before the maximum, and never
            // negative. Example: size 1998, maximum 2000, step 3 gives min(3, 2) = 2. A size
            // already at or over the maximum gives 0.
            return Math.Max(0, Math.Min(Math.Abs(step), maxSize - size));
        }
        #endregion

        /// <summary>
        /// Press handler for the left arrow. A positive dx shows more of the board's left side, and
        /// at the left edge the board grows there and the content is shifted right to make room.
        /// </summary>
        private void rndMoveLeftMousePress(object sender, MouseButtonEventArgs e)
        {
            // expand canvas to the left
            this.moveDx = 3;
            this.moveDy = 0;
            ExtendCanvas(this.moveDx, this.moveDy);
            if (sender != null)
                ((FrameworkElement)sender).CaptureMouse();
            this.repeatTimer = new System.Windows.Threading.DispatcherTimer();
            this.repeatTimer.Interval = TimeSpan.FromMilliseconds(this.repeatInterval);
            this.repeatTimer.Tick += new EventHandler(repeatMoveTimer);
            this.repeatTimer.Start();
        }

        /// <summary>
        /// Ends the left-arrow repeat in the same way as the right arrow's mouse-up.
        /// </summary>
        private void rndMoveLeftMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (null == this.repeatTimer) return;
            if (sender != null)
                ((FrameworkElement)sender).ReleaseMouseCapture();
            this.repeatTimer.Stop();
            this.repeatTimer = null;
        }

        private void rnd(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Press handler for the up arrow. A positive dy shows more of the top, and at the top edge
        /// the board grows upward with the content shifted down.
        /// </summary>
        private void rndMoveUpMousePress(object sender, MouseButtonEventArgs e)
        {
            // expand canvas upwards
            this.moveDx = 0;
            this.moveDy = 3;
            ExtendCanvas(this.moveDx, this.moveDy);
            if (sender != null)
                ((FrameworkElement)sender).CaptureMouse();
            this.repeatTimer = new System.Windows.Threading.DispatcherTimer();
            this.repeatTimer.Interval = TimeSpan.FromMilliseconds(this.repeatInterval);
            this.repeatTimer.Tick += new EventHandler(repeatMoveTimer);
            this.repeatTimer.Start();
        }

        /// <summary>
        /// Ends the up-arrow repeat: releases capture, stops the timer and clears it.
        /// </summary>
        private void rndMoveUpMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (null == this.repeatTimer) return;
            if (sender != null)
                ((FrameworkElement)sender).ReleaseMouseCapture();
            this.repeatTimer.Stop();
            this.repeatTimer = null;
        }

        /// <summary>
        /// Press handler for the down arrow. A negative dy shows more of the bottom, and at the
        /// bottom edge the board grows downward without moving the content.
        /// </summary>
        private void rndMoveDownMousePress(object sender, MouseButtonEventArgs e)
        {
            // expand canvas downwards
            this.moveDx = 0;
            this.moveDy = -3;
            ExtendCanvas(this.moveDx, this.moveDy);
            if (sender != null)
                ((FrameworkElement)sender).CaptureMouse();
            this.repeatTimer = new System.Windows.Threading.DispatcherTimer();
            this.repeatTimer.Interval = TimeSpan.FromMilliseconds(this.repeatInterval);
            this.repeatTimer.Tick += new EventHandler(repeatMoveTimer);
            this.repeatTimer.Start();
        }

        /// <summary>
        /// Ends the down-arrow repeat: releases capture, stops the timer and clears it.
        /// </summary>
        private void rndMoveDownMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (null == this.repeatTimer) return;
            if (sender != null)
                ((FrameworkElement)sender).ReleaseMouseCapture();
            this.repeatTimer.Stop();
            this.repeatTimer = null;
        }

        //New button for Layers
        private void newLayer_Click(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Click handler for a sub-board button, whose Tag holds its layer once created. The first
        /// click creates the layer. Later clicks toggle the UI of the layer's frame. Every click
        /// makes that layer the active one.
        /// </summary>
        private void NewLayerBtn_Click(object sender, RoutedEventArgs e)
        {
            // On the first click the Tag is not a DrawingCanvas, so the as-cast gives null and the
            // else branch creates the layer.
            DrawingCanvas dCanvas = ((Button)sender).Tag as DrawingCanvas;
            if (dCanvas != null)
            {
                DesignerItem item = dCanvas.Parent as DesignerItem;
                // The layer already exists, so each later click flips the frame's UIVisible.
                item.UIVisible = !item.UIVisible;

            }
            else
            {
                double top = 0;
                double left = 0;
                // The new layer is sized to the primary screen, minus a left/top offset that is 0
                // here, so it covers the full screen.
                dCanvas = CreateNewLayer(WindowState.Normal, SystemParameters.PrimaryScreenWidth - left, SystemParameters.PrimaryScreenHeight - top);
                Canvas.SetTop((DesignerItem)dCanvas.Parent, top);
                Canvas.SetLeft((DesignerItem)dCanvas.Parent, left);
                ((DesignerItem)dCanvas.Parent).TransparentMode = true;    // init value
                dCanvas.BoardIndex = 1;

                // The layer and button are linked in both directions: the layer's Tag holds the
                // button's index in wpSubBoards, and the button's Tag holds the layer, which the
                // next click reads.
                dCanvas.Tag = wpSubBoards.Children.IndexOf((UIElement)sender);
                ((Button)sender).Tag = dCanvas;

            }
        
            // Make active canvas 
            this.curDcan = dCanvas;
            // Same pen setup as onChangeToPen, but only for this layer: hit-testable, pen brush,
            // ink mode, no selected strokes, pen cursor.
            dCanvas.IsHitTestVisible = true;
            dCanvas.BrushType = MyBrushTypes.PenBrush;
            dCanvas.EditingMode = InkCanvasEditingMode.Ink;
            dCanvas.GetSelectedStrokes().Clear();
            dCanvas.Cursor = Cursors.Pen;
            // The layer takes the button's background, so the button shows the layer's colour.
            dCanvas.Background = ((Button)sender).Background;

            // The property grid edits the active layer through a proxy object.
            propertyGrid1.SelectedObject = new DrawingCanvasProxy(dCanvas);

            // Make active layer selected.
            ((DesignerItem)dCanvas.Parent).IsSelected = true;
            // Runs after selection so that the z-order update sees the newly selected layer.
            adjustZIndex();
        }

        /// <summary>
        /// Creates a transparent ink layer with pressure-sensitive, round-tipped strokes and adds
        /// it to the board inside a DesignerItem frame. It registers the layer in mDCans, makes it
        /// the current layer and adds its toggle button. Returns the new layer, which is now
        /// curDcan.
        /// </summary>
        private DrawingCanvas CreateNewLayer(
            WindowState state, double w, double h)
        {
            DrawingCanvas dCan = new DrawingCanvas();
            dCan.Background = Brushes.Transparent;
            dCan.DefaultDrawingAttributes.IgnorePressure = false;
            dCan.DefaultDrawingAttributes.StylusTip = StylusTip.Ellipse;
            // The layer sits in a DesignerItem frame: NewLayerBtn_Click and item_ControlCmd work on dCan.Parent.
            canvas.Children.Add(new DesignerItem { Content = dCan, ControlCmd = item_ControlCmd });
            // Adding to mDCans makes the all-layers handlers (pen, mode, spline) reach the new
            // layer too.
            mDCans.Add(dCan);
            dCan.SelectionChanged += new EventHandler(canvas_SelectionChanged);

            // From here on curDcan and dCan are the same object, so the gesture handler and return
            // value below refer to the new layer.
            this.curDcan = dCan; // keep latest canvas/layer

            // Register Gesture event handler
            if (dCan.IsGestureRecognizerAvailable)
            {
                // Gestures are enabled only when a recognizer is available. These are the gestures
                // InkCanvas_Gesture will receive, and only some of them have actions there.
                dCan.SetEnabledGestures(new ApplicationGesture[] {
                    ApplicationGesture.ScratchOut,
                    ApplicationGesture.ArrowUp,
                    ApplicationGesture.ArrowDown,
                    ApplicationGesture.ArrowLeft,
                    ApplicationGesture.ArrowRight,
                    ApplicationGesture.Up,
                    ApplicationGesture.Down,
                    ApplicationGesture.Left,
                    ApplicationGesture.Right,
                    ApplicationGesture.Circle,
                    ApplicationGesture.Curlicue,
                    ApplicationGesture.Square,
                    ApplicationGesture.Triangle
                });
                curDcan.Gesture += new InkCanvasGestureEventHandler(curDcan_Gesture);
            }

            this.curDcan.UseCustomCursor = true;
            // Re-applying the configured spline setting through the property reaches every layer,
            // including the one just added.
            this.SplineStrokes = AppConfig.UseSplineStrokes;

            // Every layer gets a toggle button in wpSubBoardCtrl, created in the checked state.
            // It is tagged with the frame, the board's child, as PrepareCanvasToStart and item_ControlCmd find it.
            MakeLayerButton((DesignerItem)dCan.Parent);
            return curDcan;
        }

        /// <summary>
        /// Strokes smoothed into curves (FitToCurve) on every layer; reads the current layer's
        /// setting.
        /// </summary>
        public bool SplineStrokes
        {
            // With no layer the getter reads false. Otherwise it reports the current layer only,
            // which matches the others as long as the value is set through this setter.
            get { return curDcan != null && curDcan.DefaultDrawingAttributes.FitToCurve; }
            set
            {
                // Each layer in mDCans gets the value, so layers created later get it only when
                // CreateNewLayer re-applies it.
                foreach (DrawingCanvas d in this.mDCans)
                    d.DefaultDrawingAttributes.FitToCurve = value;
            }
        }

        #region Replacing Move Ani with locked screen camera
        private void boardEnterAni()
        {
        }

        private void boardExitAni()
        {
        }
        #endregion

        /// <summary>
        /// Creates the toggle button for a layer and sets it checked. That raises Checked, which
        /// makes the frame visible.
        /// </summary>
        private void MakeLayerButton(FrameworkElement ele)
        {
            ToggleButton tb = CreateItemButton(ele);
            tb.IsChecked = true;
        }

        /// <summary>
        /// Builds a 40×40 toggle button for a board element and adds it to wpSubBoardCtrl. The icon
        /// depends on the element's type, and its opacity follows the element's IsSelected through
        /// the converter. Checking and unchecking the button show and collapse the element.
        /// </summary>
        private ToggleButton CreateItemButton(FrameworkElement ele)
        {
            ToggleButton tb = new ToggleButton();
            tb.Width = 40;
            tb.Height = 40;

            System.Windows.Controls.Image img = new System.Windows.Controls.Image();
            img.Stretch = Stretch.Fill;

            // The starting opacity of 0.5 applies only until the IsSelected binding below sets it.
            img.Opacity = 0.5;
            // Layers are passed in as their DesignerItem frame, so the frame type also gets the
            // brush icon. MediaElements get the movie icon, images the hexagon icon, and anything
            // else the chart icon.
            if (ele is DrawingCanvas || ele is DesignerItem) // a layer in its frame
                img.Source = new BitmapImage(new Uri("Resources/Images/brush.png", UriKind.Relative));
            else if (ele is MediaElement)
                img.Source = new BitmapImage(new Uri("Resources/Images/movie.bmp", UriKind.Relative));
            else if (ele is System.Windows.Controls.Image)
                img.Source = new BitmapImage(new Uri("Resources/Images/hexagon.png", UriKind.Relative));
            else
                img.Source = new BitmapImage(new Uri("Resources/Images/chart1.png", UriKind.Relative));

            tb.Content = img;
            Binding b = new Binding("IsSelected");
            b.Source = ele;
            b.Converter = new BoolToOpacity1Converter();
            img.SetBinding(System.Windows.UIElement.OpacityProperty, b);
            // Copied once from the element and not bound, so later changes to the element's
            // visibility do not reach the icon.
            img.Visibility = ele.Visibility;

            // The Tag holds the element itself. The Checked/Unchecked handlers and
            // RemoveBoardButton use it to find the element.
            tb.Tag = ele;
            tb.MouseEnter += new System.Windows.Input.MouseEventHandler(tb_MouseEnter);
            tb.MouseLeave += new System.Windows.Input.MouseEventHandler(tb_MouseLeave);
            tb.Checked += new System.Windows.RoutedEventHandler(tbSubBoard_Checked);
            tb.Unchecked += new System.Windows.RoutedEventHandler(tbSubBoard_Unchecked);

            wpSubBoardCtrl.Children.Add(tb);

            return tb;
        }

        private void tb_MouseLeave(object sender, MouseEventArgs e) {
        }

        private void tb_MouseEnter(object sender, MouseEventArgs e) {
        }


        private void tbSubBoard_Checked(object sender, RoutedEventArgs e)
        {
            FrameworkElement ele = (FrameworkElement)((ToggleButton)sender).Tag;
            // The element is the one stored in the button's Tag when the button was created.
            ele.Visibility = Visibility.Visible;
        }

        private void tbSubBoard_Unchecked(object sender, RoutedEventArgs e)
        {
            FrameworkElement ele = (FrameworkElement)((ToggleButton)sender).Tag;
            // Collapsed rather than Hidden, so the element also takes no layout space while its
            // button is unchecked.
            ele.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Removes the toggle button whose Tag is the given element. Only the first match is
        /// removed, and an element with no button leaves the panel unchanged.
        /// </summary>
        private void RemoveBoardButton(UIElement di)
        {
            foreach (UIElement el in wpSubBoardCtrl.Children)
            {
                // Tag is typed as object, so == compares references: it matches only the exact
                // element the button was created with.
                if (el is ToggleButton && ((ToggleButton)el).Tag == di)
                {
                    wpSubBoardCtrl.Children.Remove(el);
                    // Leaving the loop right after Remove is needed, because continuing a foreach
                    // over a collection that has just changed throws.
                    break;
                }
            }
        }

        private void curDcan_Gesture(object sender,
            InkCanvasGestureEventArgs e)
        {
            InkCanvas_Gesture(sender, e);
        }

        /// <summary>
        /// Acts only on the first recognition result, and only when its confidence is Strong.
        /// Weaker or intermediate results are ignored.
        /// </summary>
        private void InkCanvas_Gesture(
            object sender, InkCanvasGestureEventArgs e)
        {
            GestureRecognitionResult result = e.GetGestureRecognitionResults()[0];

            if (result.RecognitionConfidence == RecognitionConfidence.Strong)
            {
                ApplicationGesture AppGesture;
                AppGesture = result.ApplicationGesture;
                System.Console.WriteLine(AppGesture);
                StrokeCollection hitStrokes;
                switch (AppGesture)
                {
                    case (ApplicationGesture.ScratchOut):
                        // ScratchOut erases strokes on the active layer that have at least 10
                        // percent of their length inside the gesture strokes' bounding box. It
                        // uses curDcan, not the sender.
                        hitStrokes = curDcan.Strokes.HitTest(e.Strokes.GetBounds(), 10);
                        if (hitStrokes.Count > 0)
                        {
                            curDcan.Strokes.Remove(hitStrokes);
                        }
                        break;

                    // Triangle, Square and Circle are only logged. The other enabled gestures fall
                    // through the switch with no action.
                    case (ApplicationGesture.Triangle):
                        System.Console.WriteLine("gesture triangle");
                        break;

                    case (ApplicationGesture.Square):
                        System.Console.WriteLine("gesture squir");
                        break;

                    case (ApplicationGesture.Circle):
                        System.Console.WriteLine("gesture circle");
                        break;
                }
            }
        }

        /// <summary>
        /// The radio button's Tag holds the numeric value of an InkCanvasEditingMode. For example
        /// "4" gives Select and "6" gives EraseByStroke. It applies to the active layer only.
        /// </summary>
        private void inkcanvasMode_Click(object sender, RoutedEventArgs e)
        {
            if (null == this.curDcan) return;
            RadioButton rb = sender as RadioButton;
            curDcan.EditingMode = (InkCanvasEditingMode)int.Parse(rb.Tag.ToString());
        }

        private void strokeWidth_Changed(object sender, RoutedEventArgs e)
        {
            SetObjectsWidth(((Slider)sender).Value);
        }

        /// <summary>
        /// Applies a width to the active layer's future strokes and to every selected item.
        /// Selected strokes get width and height, shapes get stroke thickness, and text blocks use
        /// it as font size. The value is kept in curStrokeWidth, the slider is synced and the board
        /// is marked modified.
        /// </summary>
        private void SetObjectsWidth(double width)
        {
            if (null == this.curDcan) return;
            double theValue = width;
            this.curStrokeWidth = theValue; // keep

            // adjust default stroke width
            this.curDcan.DefaultDrawingAttributes.Width = theValue;
            this.curDcan.DefaultDrawingAttributes.Height = theValue;
            // SelectedItems is shared by all adorners. Items that are neither strokes, shapes nor
            // text blocks are left unchanged.
            foreach (DrawingItemAdorner item in DrawingItemAdorner.SelectedItems)
            { // SelectedItems udpated by DrawingItemAdorner constructor
                if (item.AdornedItem is StrokeCollection)
                {
                    foreach (System.Windows.Ink.Stroke s in (StrokeCollection)item.AdornedItem)
                    {
                        s.DrawingAttributes.Width = theValue;
                        s.DrawingAttributes.Height = theValue;
                    }
                }
                else if(item.AdornedItem is UIElement)
                {
                    UIElement ue = (UIElement)item.AdornedItem;
                    if (ue is Shape)
                    {
                        Shape s = (Shape)ue;
                        s.StrokeThickness = theValue;
                    }
                    else if (ue is TextBlock)
                    {
                        TextBlock tb = (TextBlock)ue;
                        tb.FontSize = theValue;
                    }
                }
            }
            // Syncs the slider when this is called from code. When the call comes from the slider
            // itself the value is the same, so the slider raises no new change event.
            this.sliderStrokeWidth.Value = theValue;
            if (!canvas.IsModified)
                canvas.IsModified = true;
        }
        
        /// <summary>
        /// Applies the picked colour to the active layer's future strokes and to the selection:
        /// strokes get the colour, text blocks their foreground and shapes their outline.
        /// </summary>
        private void strokeColorSel_Changed(object sender,
            WpfPropertyGrid.ColorChangedEventArgs e)
        {
            if (null == this.curDcan) return;

            this.curDcan.DefaultDrawingAttributes.Color = ((WpfPropertyGrid.Controls.ColorPicker)sender).Color;
            // Without an adorner root on the board, only the default colour changes, and the board
            // is not marked modified.
            if (null == canvas.AdornerRoot)
                return;
            
            foreach (DrawingItemAdorner item in
                DrawingItemAdorner.SelectedItems)
            {
                if (item.AdornedItem is StrokeCollection)
                {
                    foreach (System.Windows.Ink.Stroke s in (StrokeCollection)item.AdornedItem)
                    {
                        s.DrawingAttributes.Color = ((WpfPropertyGrid.Controls.ColorPicker)sender).Color;
                    }
                }
                else
                {
                    FrameworkElement s = item.AdornedItem as FrameworkElement;
                    if (s is TextBlock)
                    {
                        TextBlock t = (TextBlock)s;
                        t.Foreground = new SolidColorBrush(((WpfPropertyGrid.Controls.ColorPicker)sender).Color);
                    }
                    else if (s is Shape)
                    {
                        Shape sp = (Shape)s;
                        sp.Stroke = new SolidColorBrush(((WpfPropertyGrid.Controls.ColorPicker)sender).Color);
                    }
                }
            }
            if (!canvas.IsModified)
                canvas.IsModified = true;
        }

        /// <summary>
        /// Picks a fill colour. With nothing selected it becomes the active layer's background.
        /// Otherwise it becomes the background of selected text blocks and the fill of selected
        /// shapes. Selected stroke collections are not FrameworkElements, so they match neither
        /// branch and are left unchanged.
        /// </summary>
        private void BgColorSel_Changed(object sender, 
            WpfPropertyGrid.ColorChangedEventArgs e)
        {
            if (null == this.curDcan) return;
            if (DrawingItemAdorner.SelectedItems.Count == 0)
                this.curDcan.Background = new SolidColorBrush(((WpfPropertyGrid.Controls.ColorPicker)sender).Color);
            foreach (DrawingItemAdorner item in
                DrawingItemAdorner.SelectedItems)
            {
                if (!(item.AdornedItem is System.Windows.Ink.Stroke))
                {
                    FrameworkElement s = item.AdornedItem as FrameworkElement;
                    if (s is TextBlock)
                    {
                        TextBlock t = (TextBlock)s;
                        t.Background = new SolidColorBrush(((WpfPropertyGrid.Controls.ColorPicker)sender).Color);
                    }
                    else if (s is Shape)
                    {
                        Shape sp = (Shape)s;
                        sp.Fill = new SolidColorBrush(((WpfPropertyGrid.Controls.ColorPicker)sender).Color);
                    }
                }
            }
            if (!canvas.IsModified)
                canvas.IsModified = true;
        }
        
        /// <summary>
        /// Sets the main board's background alpha from the radio button's Tag. 0, 1, 2 and 3 map to
        /// alpha 0, 20, 200 and 255, and any other tag keeps the current alpha. The background must
        /// be a SolidColorBrush for the cast to succeed.
        /// </summary>
        private void canvas_Transparency(object sender, RoutedEventArgs e)
        {
            DrawingCanvas d = this.canvas;
            // Color is a struct, so c is a copy. Changing its alpha does not change the brush,
            // which is why a new brush is built and assigned below.
            System.Windows.Media.Color c = ((SolidColorBrush)d.Background).Color;
            switch (int.Parse(((RadioButton)sender).Tag.ToString()))
            {
                case 0: c.A = 0; break;
                case 1: c.A = 20; break;
                case 2: c.A = 200; break;
                case 3: c.A = 255; break;
            }
            d.Background = new SolidColorBrush(c);
            d.InvalidateVisual();

            if (!canvas.IsModified)
                canvas.IsModified = true;
        }

        /// <summary>
        /// Adds a copy of the clicked palette ellipse to the active layer. Its top-left corner is
        /// placed at the layer's centre, and the layer switches to Select mode so the shape can be
        /// moved or resized right away.
        /// </summary>
        private void onAddEllipse(object sender, MouseButtonEventArgs e)
        {
            if (null == this.curDcan) return;
            // Round-tripping the sender through XAML gives an independent copy. The palette shape
            // already has a parent, and a WPF element can belong to only one parent.
            StringReader stringReader = new StringReader(
            System.Windows.Markup.XamlWriter.Save(sender));

            System.Windows.Shapes.Ellipse ellipse = (System.Windows.Shapes.Ellipse)System.Windows.Markup.XamlReader.Load(System.Xml.XmlReader.Create(stringReader));
            ellipse.SetValue(System.Windows.Controls.InkCanvas.TopProperty, this.curDcan.ActualHeight / 2);
            ellipse.SetValue(System.Windows.Controls.InkCanvas.LeftProperty, this.curDcan.ActualWidth / 2);
            this.curDcan.Children.Add(ellipse);

            this.curDcan.EditingMode = InkCanvasEditingMode.Select;
            ellipse.Focus();
        }

        /// <summary>
        /// Same as onAddEllipse for the star path: copied through XAML, its top-left corner placed
        /// at the active layer's centre, then Select mode.
        /// </summary>
        private void onAdd5Star(object sender, MouseButtonEventArgs e)
        {
            if (null == this.curDcan) return;

            StringReader stringReader = new StringReader(
            System.Windows.Markup.XamlWriter.Save(sender));

            System.Windows.Shapes.Path star = (System.Windows.Shapes.Path)System.Windows.Markup.XamlReader.Load(System.Xml.XmlReader.Create(stringReader));
            star.SetValue(System.Windows.Controls.InkCanvas.TopProperty, this.curDcan.ActualHeight / 2);
            star.SetValue(System.Windows.Controls.InkCanvas.LeftProperty, this.curDcan.ActualWidth / 2);
            this.curDcan.Children.Add(star);

            this.curDcan.EditingMode = InkCanvasEditingMode.Select;
            star.Focus();
        }

        /// <summary>
        /// Same cloning and placement for the diamond path. The Path alias resolves to the Shapes
        /// type.
        /// </summary>
        private void onAdd6Diamond(object sender, MouseButtonEventArgs e)
        {
            if (null == this.curDcan) return;
            StringReader stringReader = new StringReader(
            System.Windows.Markup.XamlWriter.Save(sender));

            Path star = (Path)System.Windows.Markup.XamlReader.Load(System.Xml.XmlReader.Create(stringReader));
            star.SetValue(System.Windows.Controls.InkCanvas.TopProperty, this.curDcan.ActualHeight / 2);
            star.SetValue(System.Windows.Controls.InkCanvas.LeftProperty, this.curDcan.ActualWidth / 2);
            this.curDcan.Children.Add(star);

            this.curDcan.EditingMode = InkCanvasEditingMode.Select;
            star.Focus();
        }

        /// <summary>
        /// Adds an empty 100×60 text box that accepts Enter for new lines, at the active layer's
        /// centre, and focuses it so typing can start at once.
        /// </summary>
        private void onAddTextBlock(object sender, MouseButtonEventArgs e)
        {
            if (null == this.curDcan) return;

            TextBox tb = new TextBox();
            tb.Width = 100;
            tb.Height = 60;
            tb.AcceptsReturn = true;
            tb.SetValue(System.Windows.Controls.InkCanvas.TopProperty, curDcan.ActualHeight / 2);
            tb.SetValue(System.Windows.Controls.InkCanvas.LeftProperty, curDcan.ActualWidth / 2);
            curDcan.Children.Add(tb);

            this.curDcan.EditingMode = InkCanvasEditingMode.Select;
            tb.Focus();
        }

        /// <summary>
        /// Switches every layer, not only the active one, to plain pen inking: hit-testable, pen
        /// brush, ink mode, no selected strokes, pen cursor.
        /// </summary>
        private void onChangeToPen(object sender, RoutedEventArgs e)
        {
            if (null == this.curDcan) return;
            foreach (DrawingCanvas d in this.mDCans)
            {
                d.IsHitTestVisible = true;
                d.BrushType = MyBrushTypes.PenBrush;
                d.EditingMode = InkCanvasEditingMode.Ink;
                d.GetSelectedStrokes().Clear();
                d.Cursor = System.Windows.Input.Cursors.Pen;
            }
        }

        private void onSelectPen(object sender, RoutedEventArgs e)
        {

        }

        #region setting pen types and colors
        /// <summary>
        /// Sets the same brush type and tip on every layer. It switches to transparent mode first
        /// so that the drawing surface is shown. Passing Colors.Transparent keeps each layer's
        /// current ink colour, and width and height are always applied.
        /// </summary>
        private void ChangeToPen(
            MyBrushTypes brushType,
            System.Windows.Media.Color c,
            double width, double height)
        {
            if (null == this.curDcan) return;
            // window mode to transparent automatically
            if (CurrentWindowMode != MYBOARD_MODE.TRANSPARENT)
                CurrentWindowMode = MYBOARD_MODE.TRANSPARENT;

            // The chosen brush type is remembered in prevBrushType.
            this.prevBrushType = brushType;
            foreach (DrawingCanvas d in this.mDCans)
            {
                d.IsHitTestVisible = true;
                d.BrushType = brushType;
                d.EditingMode = InkCanvasEditingMode.Ink;
                d.GetSelectedStrokes().Clear();
                d.Cursor = System.Windows.Input.Cursors.Pen;
                d.DefaultDrawingAttributes.StylusTip = StylusTip.Ellipse;
                d.DefaultDrawingAttributes.Width = width;
                d.DefaultDrawingAttributes.Height = height;
                // Transparent works as a "keep colour" value. The comparison is by exact ARGB
                // value, so another fully transparent colour would still be applied.
                if (c != System.Windows.Media.Colors.Transparent)
                {
                    d.DefaultDrawingAttributes.Color = c;
                }
            }
            this.adjustZIndex();
        }

        /// <summary>
        /// Variant for path-shaped pens: gives every layer the brush type and the reference path,
        /// and leaves colour and size unchanged.
        /// </summary>
        private void ChangeToPen(
            MyBrushTypes brushType,
            Path path)
        {
            if (null == this.curDcan) return;
            // window mode to transparent automatically
            if (CurrentWindowMode != MYBOARD_MODE.TRANSPARENT)
                CurrentWindowMode = MYBOARD_MODE.TRANSPARENT;

            this.prevBrushType = brushType;
            foreach (DrawingCanvas d in this.mDCans)
            {
                d.IsHitTestVisible = true;
                d.BrushType = brushType;
                d.RefPenPath = path;
                d.EditingMode = InkCanvasEditingMode.Ink;
                d.GetSelectedStrokes().Clear();
                d.Cursor = System.Windows.Input.Cursors.Pen;
                d.DefaultDrawingAttributes.StylusTip = StylusTip.Ellipse;
            }
            this.adjustZIndex();
        }

        /// <summary>
        /// Changes only the style (colour and size) on every layer, keeping each layer's brush
        /// type. It uses the same Transparent "keep colour" rule and switch to transparent mode.
        /// </summary>
        private void ChangeToPenStyle(            
            System.Windows.Media.Color c,
            double width, double height)
        {
            if (null == this.curDcan) return;
            // window mode to transparent automatically
            if (CurrentWindowMode != MYBOARD_MODE.TRANSPARENT)
                CurrentWindowMode = MYBOARD_MODE.TRANSPARENT;

            foreach (DrawingCanvas d in this.mDCans)
            {
                d.IsHitTestVisible = true;
                d.EditingMode = InkCanvasEditingMode.Ink;
                d.GetSelectedStrokes().Clear();
                d.Cursor = System.Windows.Input.Cursors.Pen;
                d.DefaultDrawingAttributes.StylusTip = StylusTip.Ellipse;
                if (c != System.Windows.Media.Colors.Transparent)
                {
                    d.DefaultDrawingAttributes.Color = c;
                }
                d.DefaultDrawingAttributes.Width = width;
                d.DefaultDrawingAttributes.Height = height;
            }
            this.adjustZIndex();
        }
        #endregion setting pen types and colors

        /// <summary>
        /// Returns to the plain pen at width and height 1.0, keeping the current colour through the
        /// Transparent value.
        /// </summary>
        private void onChangeToBrush(object sender, RoutedEventArgs e)
        {
            ChangeToPen(MyBrushTypes.PenBrush, System.Windows.Media.Colors.Transparent, 1.0, 1.0);
        }

        /// <summary>
        /// Switches every layer to the air brush, then copies the clicked button's pen colour to
        /// the selected-pen button. Unlike ChangeToPen, it does not change the window mode.
        /// </summary>
        private void onChangeToAirBrush(object sender, RoutedEventArgs e)
        {
            if (null == this.curDcan) return;
            foreach (DrawingCanvas d in mDCans)
            {
                d.IsHitTestVisible = true;
                d.BrushType = MyBrushTypes.AirBrush;                
                d.EditingMode = InkCanvasEditingMode.Ink;
                d.GetSelectedStrokes().Clear();
                d.Cursor = System.Windows.Input.Cursors.Pen;
                d.DefaultDrawingAttributes.StylusTip = StylusTip.Ellipse;

            }
            // Both buttons' contents must be a Grid whose second child is a Path. That Path's
            // Stroke is the colour swatch that gets copied.
            Grid selectedContent = btnSelectPen.Content as Grid;
            Path tempshape = (Path)selectedContent.Children[1];
            tempshape.Stroke = ((Path)((Grid)((Button)sender).Content).Children[1]).Stroke;
        }

        /// <summary>
        /// Switches every layer to selection: no brush, Select mode, no selected strokes, move
        /// cursor, with an arrow cursor on the main board.
        /// </summary>
        private void onChangeToSelectMode(object sender, RoutedEventArgs e)
        {
            if (null == this.curDcan || this.tbEditMode.IsChecked == false) return; // tbEditMode's Click comes after it unchecks too

            foreach (DrawingCanvas d in this.mDCans)
            {
                d.BrushType = MyBrushTypes.None;
                d.EditingMode = InkCanvasEditingMode.Select;
                d.GetSelectedStrokes().Clear();
                d.Cursor = System.Windows.Input.Cursors.SizeAll;
            }
            mainBoard.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Every layer becomes hit-testable and gesture-only. Ink drawn in this mode is read as
        /// gestures and is not kept as strokes.
        /// </summary>
        private void onChangeToGestureMode(object sender, RoutedEventArgs e)
        {
            if (null == this.curDcan) return;

            foreach (DrawingCanvas d in this.mDCans)
            {
                d.IsHitTestVisible = true;
                d.EditingMode = InkCanvasEditingMode.GestureOnly;
            }
        }

        private void Popup_Opened(object sender, EventArgs e)
        {

        }

        private void dragImage_MouseLeftButtonDown(
            object sender,
            MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// The window mode. The setter applies it even when the value has not changed. TRANSPARENT
        /// shows the designer grid and the current layer's adorner root, then activates the window.
        /// DESKTOP collapses both and closes the layers popup.
        /// </summary>
        public MYBOARD_MODE CurrentWindowMode
        {
            get
            {
                return this.mMyboardMode;
            }
            set
            {
                this.mMyboardMode = value;
                switch (this.mMyboardMode)
                {
                    case MYBOARD_MODE.TRANSPARENT:
                        this.gridDesigner.Visibility = Visibility.Visible;                        
                        if (null != curDcan && null != curDcan.AdornerRoot)
                            curDcan.AdornerRoot.Visibility = Visibility.Visible;
                        this.Activate();
                        break;
                    case MYBOARD_MODE.DESKTOP:
                        this.gridDesigner.Visibility = Visibility.Collapsed;                        
                        if (null != curDcan && null != curDcan.AdornerRoot)
                            curDcan.AdornerRoot.Visibility = Visibility.Collapsed;
                        this.popupLayers.IsOpen = false;
                        break;
                }
                // The Desktop toggle (bound to IsDesktopMode) follows a mode set in code.
                this.btnMode.GetBindingExpression(ToggleButton.IsCheckedProperty).UpdateTarget();
            }
        }      

        /// <summary>
        /// Bool view of the window mode, for the Desktop toggle's binding. True means DESKTOP and
        /// false means TRANSPARENT.
        /// </summary>
        public bool IsDesktopMode
        {
            get
            {
                return (this.CurrentWindowMode == MYBOARD_MODE.DESKTOP);
            }
            set
            {                
                this.CurrentWindowMode = value ? MYBOARD_MODE.DESKTOP : MYBOARD_MODE.TRANSPARENT;
            }
        }

        /// <summary>
        /// An unset (null) IsChecked counts as unchecked, so it selects TRANSPARENT.
        /// </summary>
        private void btnMode_Click(object sender, RoutedEventArgs e)
        {
            bool? chkMode = this.btnMode.IsChecked;
            CurrentWindowMode = (chkMode.HasValue && chkMode.Value)
                                ? MYBOARD_MODE.DESKTOP
                                : MYBOARD_MODE.TRANSPARENT;
        }

        /// <summary>
        /// Docks the toolbar at the left screen edge: both panels stacked vertically, height capped
        /// at the full primary screen height, top-left corner at (0, 0).
        /// </summary>
        private void btnDockToLeft_Click(object sender, RoutedEventArgs e)
        {
            double scrW = System.Windows.SystemParameters.FullPrimaryScreenWidth;
            double scrH = System.Windows.SystemParameters.FullPrimaryScreenHeight;
            
            // Both toolbars are stacked vertically for side docking, in columns no higher than the
            // screen, from the top of the left edge.
            this.wpTbarMain1.Orientation = Orientation.Vertical;
            this.wpTbarMain2.Orientation = Orientation.Vertical;
            this.tbarMain.MaxHeight = scrH;
            Canvas.SetLeft(this.tbarMain, 0);
            Canvas.SetTop(this.tbarMain, 0);
        }

        /// <summary>
        /// Right docking reuses the left layout, then moves the toolbar by its width. Example:
        /// screen width 1920 and a toolbar 80 wide give left = 1840.
        /// </summary>
        private void btnDockToRight_Click(object sender, RoutedEventArgs e)
        {
            double scrW = System.Windows.SystemParameters.FullPrimaryScreenWidth;
            // Docked as to the left, then moved against the right edge by its width in columns.
            btnDockToLeft_Click(sender, e);
            // Forces layout so that ActualWidth reflects the vertical orientation set just before,
            // not the old horizontal width.
            this.tbarMain.UpdateLayout();
            Canvas.SetLeft(this.tbarMain, scrW - this.tbarMain.ActualWidth);
        }

        private void btnTBarDockTop_Click(object sender, RoutedEventArgs e)
        {
            MainToolbarDockTo(System.Windows.Controls.Dock.Top);
        }

        private void btnTBarDockBottom_Click(object sender, RoutedEventArgs e)
        {
            MainToolbarDockTo(System.Windows.Controls.Dock.Bottom);
        }

        /// <summary>
        /// Docks the main toolbar at the left end of the window's top edge (Dock.Top) or of its
        /// bottom edge (any other side), its panels in rows. The bottom place is the one
        /// DrawingWindow_SizeChanged keeps: the toolbar's height plus a 7-unit margin up.
        /// </summary>
        private void MainToolbarDockTo(Dock dock)
        {
            this.wpTbarMain1.Orientation = Orientation.Horizontal;
            this.wpTbarMain2.Orientation = Orientation.Horizontal;
            Canvas.SetLeft(this.tbarMain, 0);
            // Example for the bottom: window height 1080 and toolbar height 60 give top = 1080 -
            // (60 + 7) = 1013.
            Canvas.SetTop(this.tbarMain, (dock == Dock.Top) ? 0 : this.ActualHeight - (this.tbarMain.ActualHeight + 7));
        }
    }
}
