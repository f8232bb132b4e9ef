/*
 * Extends the WPF ink canvas into a board that holds both pen strokes and placed items such as
 * movies, images, documents, web frames, shapes and text. Collected strokes pass through
 * OnStrokeCollected, which swaps them for brush-specific stroke types and gathers them for timed
 * shape or text recognition. Each change to Strokes is queued on a CommandStack, stamped with an
 * operation counter that mouse presses and releases advance. Each item placed here gets a
 * four-part TransformGroup (rotate, scale, translate, matrix), and touch manipulation later edits
 * those parts by index. Touch frames switch between ink, select and a hand eraser, and one shared
 * adorner shows the selection.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Input.StylusPlugIns;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Windows.Xps.Packaging;
using System.IO;
using System.Collections;
using System.Windows.Xps.Serialization;
using ToolbarControlLibrary;
using UtilsLib;

namespace BraneTia
{
    public class DrawingCanvas : InkCanvas
    {
        # region "Initialize"

        /// <summary>
        /// Renderer that BrushType puts back before it installs a brush-specific renderer. The pen
        /// and None brushes keep it.
        /// </summary>
        private DynamicRenderer origRenderer;
        /// <summary>
        /// Undo and redo queue built over this canvas's Strokes. Stroke changes and selection moves
        /// are enqueued here as command items, and Undo, Redo and the Ctrl+Z keys drive it.
        /// </summary>
        private CommandStack _cmdStack;
        /// <summary>
        /// Operation stamp given to each queued command item. It goes up on every left press (in
        /// the preview handler) and on every mouse release. Stroke changes and moves made between
        /// two of those events therefore carry the same number.
        /// </summary>
        private int _editingOperationCount;
        /// <summary>
        /// Backing value for CurrentTouchPoints, written on every touch frame.
        /// </summary>
        private int mCurrentTouchPoint;

        /// <summary>
        /// The recognition timer of the current pen (shape or text) is restarted on every collected
        /// stroke and fires once, one second after the last stroke. That lets a teacher write
        /// several strokes before shape or text recognition runs.
        /// </summary>
        DispatcherTimer shapePenTimer = new DispatcherTimer();
        DispatcherTimer textPenTimer = new DispatcherTimer();
        DispatcherTimer mPressureTimer = new DispatcherTimer();

        /// <summary>
        /// Sizes the board to the primary screen in device-independent units, so the board covers
        /// that screen. ProcessDragObject centres items with the same screen values.
        /// </summary>
        public DrawingCanvas()
        {
            this.Width = SystemParameters.PrimaryScreenWidth;
            this.Height = SystemParameters.PrimaryScreenHeight;
        }

        /// <summary>
        /// Set-up runs here rather than in the constructor, and the base call comes first.
        /// BrushType is set before the undo stack exists, which works because its setter touches
        /// only renderers and drawing attributes.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            origRenderer = this.DynamicRenderer;

            LineMaxWidth = 10;
            LineWidth = 1;

            this.BrushType = MyBrushTypes.PenBrush;

            // set default brush
            this.DefaultDrawingAttributes.IgnorePressure = false;
            this.DefaultDrawingAttributes.IsHighlighter = false;

            // create the command stack
            _cmdStack = new CommandStack(this.Strokes);

            // From here on, the renderer that BrushType restores is this newly made
            // DynamicRenderer, not the one read from the canvas a few lines above.
            origRenderer = new DynamicRenderer();

            // add all event handlers
            SelectionChanging += new InkCanvasSelectionChangingEventHandler(DrawingCanvas_SelectionChanging);
            // Each add or remove on this stroke collection becomes an undo entry through
            // Strokes_StrokesChanged. That includes drawn, erased, replaced and recognised-away
            // strokes.
            Strokes.StrokesChanged += new StrokeCollectionChangedEventHandler(Strokes_StrokesChanged);
            SelectionMoving += new InkCanvasSelectionEditingEventHandler(MyInkCanvas_SelectionMovingOrResizing);
            SelectionResizing += new InkCanvasSelectionEditingEventHandler(MyInkCanvas_SelectionMovingOrResizing);
            SelectionChanged += new EventHandler(DrawingCanvas_SelectionChanged);
            // A release advances _editingOperationCount, so strokes drawn after it start a new
            // undo step.
            this.PreviewMouseUp += new MouseButtonEventHandler(MyInkCanvas_MouseUp); // the board handles MouseUp while inking

            // drag and drop by manipulation
            this.ManipulationStarting += new EventHandler<ManipulationStartingEventArgs>(DrawingCanvas_ManipulationStarting);
            this.ManipulationInertiaStarting += new EventHandler<ManipulationInertiaStartingEventArgs>(DrawingCanvas_ManipulationInertiaStarting);
            this.ManipulationDelta += new EventHandler<ManipulationDeltaEventArgs>(DrawingCanvas_ManipulationDelta);

            // ink editing event registeration
            this.ActiveEditingModeChanged += new RoutedEventHandler(DrawingCanvas_ActiveEditingModeChanged);

            // init shape pen timer
            shapePenTimer.Tick += new EventHandler(shapePenTimer_Tick);
            shapePenTimer.Interval = TimeSpan.FromMilliseconds(1000);

            // init text pen timer
            textPenTimer.Tick += new EventHandler(textPenTimer_Tick);
            textPenTimer.Interval = TimeSpan.FromMilliseconds(1000);

            // Drop events reach OnDragEnter and OnDrop only while AllowDrop is true.
            this.AllowDrop = true;
            // OnDrop opens dropped files through this delegate, which starts out holding
            // OpenDropFiles. Because the field is public, other code can add handlers to it.
            m_DelegateOpenDropFiles += new delegateOpenDropFiles(OpenDropFiles);
            // Touch.FrameReported is a static, application-wide event. Frames for touches anywhere
            // in the application reach Touch_FrameReported, not only touches on this canvas.
            Touch.FrameReported += new TouchFrameEventHandler(Touch_FrameReported);
            this.TouchDown += new EventHandler<TouchEventArgs>(DrawingCanvas_TouchDown);
            this.TouchUp += new EventHandler<TouchEventArgs>(DrawingCanvas_TouchUp);
        }

        #endregion

        /// <summary>
        /// Rectangle spanned by the two contacts when a second finger comes down in hand-eraser
        /// mode. For example, fingers at (100,200) and (300,250) give a rect at (100,200) that is
        /// 200 wide and 50 high. The value is static, so all boards share the last one.
        /// </summary>
        public static Rect Touch2DownBounds { get; set; }

        /// <summary>
        /// Manipulation setting saved while manipulation is switched off for a touch gesture; null
        /// means there is nothing to restore. The hand eraser and a touch on a selectable item set
        /// it, and TouchUp or a lone finger going up puts the setting back and clears it.
        /// </summary>
        private bool? OldIsManipulationEnabled = null;

        /// <summary>
        /// Chooses the editing mode from the touch points in each frame. On a screen that reports
        /// four or more points, one finger inks and a second finger switches to selection.
        /// Otherwise a second finger turns on a round hand eraser, and the last finger lifting
        /// returns to ink and restores manipulation. Any exception is shown in a message box
        /// instead of propagating.
        /// </summary>
        void Touch_FrameReported(object sender, TouchFrameEventArgs e)
        {
            TouchPointCollection points = e.GetTouchPoints(null);

            TouchPoint primary = e.GetPrimaryTouchPoint(null);
            if (primary == null)
            {
                primary = points[0];
            }

            try
            {
                // Recorded before any mode decision, so readers of CurrentTouchPoints see the
                // count of the current frame.
                CurrentTouchPoints = points.Count;
                if (AppConfig.MaxTouchPoints >= 4)
                {
                    if (points.Count == 1)
                    {
                        // Only the first contact's Down switches to ink. Move and Up actions leave
                        // the mode alone.
                        if (points[0].Action == TouchAction.Down && AppConfig.MaxTouchPoints >= 4)
                        {
                            //	first down then draw mode
                            if (this.EditingMode != InkCanvasEditingMode.Ink)
                                this.EditingMode = InkCanvasEditingMode.Ink;
                        }
                    }
                    else if (points.Count == 2)
                    {
                        // Index 1 is the second contact in the frame. Only its Down switches the
                        // mode, so a second finger held down does not keep resetting it on later
                        // frames.
                        if (points[1].Action == TouchAction.Down)
                        {
                            //	second down then select mode
                            if (this.EditingMode != InkCanvasEditingMode.Select)
                                this.EditingMode = InkCanvasEditingMode.Select;
                        }
                    }
                }
                else
                {
                    if (points.Count == 1)
                    {
                        // A lone point going up ends the gesture: a hand eraser is swapped back to
                        // ink, and any saved manipulation setting is put back.
                        if (points[0].Action == TouchAction.Up)
                        {
                            if (EditingMode == InkCanvasEditingMode.EraseByPoint)
                            {
                                EditingMode = InkCanvasEditingMode.Ink;
                            }

                            if (OldIsManipulationEnabled.HasValue)
                            {
                                this.IsManipulationEnabled = OldIsManipulationEnabled.Value;
                                OldIsManipulationEnabled = null;
                            }
                        }
                    }
                    else if (points.Count == 2)
                    {
                        if (points[1].Action == TouchAction.Down)
                        {
                            // The Rect constructor orders the two corners, so the rectangle is the
                            // same whichever finger came first.
                            Touch2DownBounds = new Rect(points[0].Position, points[1].Position);

                            //	erase mode set

                            if (this.EditingMode == InkCanvasEditingMode.Ink)
                            {
                                // A hand eraser is made only when the board is inking.
                                // Manipulation is turned off for the erase, and the old setting is
                                // kept in OldIsManipulationEnabled for the release.
                                OldIsManipulationEnabled = this.IsManipulationEnabled;
                                this.IsManipulationEnabled = false;

                                this.EditingMode = InkCanvasEditingMode.None;
                                // The eraser is a round ellipse, AppConfig.HandEraserSize in both
                                // directions. It is set while the mode is None, before
                                // EraseByPoint is entered.
                                this.EraserShape = new EllipseStylusShape(AppConfig.HandEraserSize, AppConfig.HandEraserSize);
                                this.EditingMode = InkCanvasEditingMode.EraseByPoint;
                            }
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                // The stack trace becomes the message box body and the exception message its
                // title.
                MessageBox.Show(ee.StackTrace, ee.Message);
            }
        }

        /// <summary>
        /// Handles a touch only while manipulation is on. Manipulation is switched off during the
        /// hit test. If the touch lands on an item, the item is selected, the touch is marked
        /// handled and manipulation stays off until TouchUp. Otherwise manipulation is turned back
        /// on at once and the adorner is cleared.
        /// </summary>
        private void DrawingCanvas_TouchDown(object sender, TouchEventArgs e)
        {
            if (this.IsManipulationEnabled)
            {
                this.IsManipulationEnabled = false;

                TouchPoint p = e.GetTouchPoint(this);

                //	check whether item selected or not
                if (TouchPointSelectItem(p.Position))
                {
                    e.Handled = true;

                    // Saving true here is what makes TouchUp turn manipulation back on when this
                    // finger lifts.
                    OldIsManipulationEnabled = true;
                    return;
                }

                // No item lies under the finger, so manipulation returns at once and any selection
                // adorner is removed.
                this.IsManipulationEnabled = true;

                ClearAdornerLayer();
            }
        }

        /// <summary>
        /// Puts back the manipulation setting saved by TouchDown or by the hand eraser. When
        /// nothing was saved, the release changes nothing.
        /// </summary>
        private void DrawingCanvas_TouchUp(object sender, TouchEventArgs e)
        {
            if (OldIsManipulationEnabled.HasValue)
            {
                this.IsManipulationEnabled = OldIsManipulationEnabled.Value;
                OldIsManipulationEnabled = null;
            }
        }



        /// <summary>
        /// Filled by MyHitTestResult during TouchPointSelectItem and cleared before each test. It
        /// holds at most one element, because the callback stops at its first match.
        /// </summary>
        List<UIElement> hitResults = new List<UIElement>();

        /// <summary>
        /// Selects the board item under a point and reports whether one was found. Media players
        /// are tested first with a hit test of their own, where a hit on any of their inner visuals
        /// counts. Other items are found through the canvas-wide hit test and MyHitTestResult.
        /// </summary>
        public bool TouchPointSelectItem(Point pt)
        {
            foreach (UIElement uie in this.Children)
            {
                //	media cotrol hit test
                if (uie is MediaPlayerCtrl)
                {
                    // The point is converted into the player's own coordinates before its own hit
                    // test.
                    Point pt_uie = this.TranslatePoint(pt, uie);
                    HitTestResult htr = VisualTreeHelper.HitTest(uie, pt_uie);
                    if (htr != null)
                    {
                        this.Select(new UIElement[] { uie });
                        return true;
                    }
                }
            }

            //	reset
            hitResults.Clear();

            // Hit results arrive topmost first, so the first direct child that qualifies is the
            // one shown on top at that point.
            VisualTreeHelper.HitTest(this,
                null,
                new HitTestResultCallback(this.MyHitTestResult),
                new PointHitTestParameters(pt));



            if (hitResults.Count == 0)
                return false;
            // Only the first match is selected; a single touch never selects more than one item.
            this.Select(new UIElement[] { hitResults[0] });
            return true;

        }

        /// <summary>
        /// Accepts a hit only when the visual hit is itself a direct child of the board and
        /// IsHitTestVisible is set. A visual nested inside a child is not in Children, so testing
        /// continues to the next, lower visual. Stopping at the first accepted hit keeps hitResults
        /// to one element.
        /// </summary>
        public HitTestResultBehavior MyHitTestResult(HitTestResult result)
        {
            if (result.VisualHit is FrameworkElement)
            {
                //	InkCanvas의 바로 밑 Child만 보드에 올라간 시각적 요소이다
                if ((this.Children.Contains(result.VisualHit as FrameworkElement)) &&
                    ((result.VisualHit as FrameworkElement).IsHitTestVisible))
                {
                    hitResults.Add(result.VisualHit as FrameworkElement);
                    return HitTestResultBehavior.Stop;
                }
            }

            return HitTestResultBehavior.Continue;
        }



        /// <summary>
        /// Number of touch points in the latest frame seen by Touch_FrameReported, including points
        /// reported as going up.
        /// </summary>
        public int CurrentTouchPoints
        {
            get { return mCurrentTouchPoint; }
            set { mCurrentTouchPoint = value; }
        }

        /// <summary>
        /// Removes what the item adorner has selected. A selected stroke collection is taken out of
        /// Strokes, which queues an undo entry. An element is taken out of Children and
        /// ChildRemoved is raised with it. The adorner is cleaned afterwards so no selection frame
        /// remains.
        /// </summary>
        public void RemoveSelectedItem()
        {
            foreach (DrawingItemAdorner adorner in DrawingItemAdorner.SelectedItems)
            {
                if (adorner.AdornedItem is StrokeCollection)
                    Strokes.Remove(adorner.AdornedItem as StrokeCollection);
                else
                {
                    Children.Remove(adorner.AdornedItem as FrameworkElement);
                    // The main window takes the item's toggle off the layers bar (canvas_ChildRemoved).
                    if (ChildRemoved != null)
                        ChildRemoved(this, adorner.AdornedItem as FrameworkElement);
                }
            }
            mAdornerRoot.Cleanup();

        }

        private void DrawingCanvas_ActiveEditingModeChanged(object sender, RoutedEventArgs e)
        {
        }




        /// <summary>
        /// Raised with the new item and true when ProcessDragObject or AddDroppedItem places an
        /// item.
        /// </summary>
        public event ChildSelectedHandler ChildSelected;

        protected override void OnDragEnter(DragEventArgs e)
        {
            // clear the drawing item adorner or unselect current selection 
            ClearAdornerLayer();
            base.OnDragEnter(e);
        }

        /// <summary>
        /// A drop without a DragObject (files dropped from outside) is taken as an array payload of
        /// its DataFormats.FileDrop. If the payload carries XAML, a toolbar item is
        /// created at the drop point. Otherwise the main window is first asked to import the data
        /// as a document, and an array payload is then opened as dropped files.
        /// </summary>
        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            // A DragObject comes from the board's own toolbar. Any other drop is read as a file
            // list.
            DragObject dragObject = e.Data.GetData(typeof(DragObject)) as DragObject;
            if (dragObject == null)
            {
                dragObject = new DragObject { Data = e.Data.GetData(DataFormats.FileDrop) };
            }

            // The null check is repeated here although dragObject is never null at this point.
            if (dragObject != null && !string.IsNullOrEmpty(dragObject.Xaml))
            {
                Point position = e.GetPosition(this);
                // The drop point becomes the item's translation, so it marks the item's top-left
                // corner, not its centre.
                ProcessDragObject(dragObject, false, position.X, position.Y, (string)dragObject.Data);
                e.Handled = true;
                this.IsModified = true;
            }
            else
            {
                // The import relies on the main window being a DrawingWindow. A successful import
                // marks the board modified and ends the drop.
                DrawingWindow m_drawingWindow = System.Windows.Application.Current.MainWindow as DrawingWindow;
                if (dragObject.Data is string && m_drawingWindow.ImportDocFile((string)dragObject.Data) == true)
                {
                    this.IsModified = true;
                    return;
                }

                if (dragObject.Data is System.Array)
                {
                    // Open multiple files
                    System.Array arr = (System.Array)e.Data.GetData(DataFormats.FileDrop);

                    // All files of one drop are placed at the same drop point.
                    m_DelegateOpenDropFiles.Invoke(arr, e.GetPosition(this));
                    e.Handled = true; // a layer's drop does not reach the board under it as well

                    this.IsModified = true;
                }
            }
        }

        /// <summary>
        /// Turns a toolbar DragObject into a board item at (x, y). The item's position and later
        /// touch edits live in a RotateTransform, ScaleTransform, TranslateTransform,
        /// MatrixTransform group kept in that order. The new child is added, raised to the top,
        /// announced through ChildAdded and ChildSelected, and finally selected.
        /// </summary>
        private void ProcessDragObject(DragObject dragObject, bool PlaceCenter, double x, double y, string path)
        {
            // The XAML must parse to a FrameworkElement. A parse error propagates to the caller.
            FrameworkElement fe = (FrameworkElement)System.Windows.Markup.XamlReader.Load(System.Xml.XmlReader.Create(new System.IO.StringReader(dragObject.Xaml)));
            FrameworkElement child;
            // An ImageButton is a toolbar button whose Content string names the media kind (movie,
            // web, xps and so on). That string goes to MakeMediaObject together with the path.
            if (fe is ImageButton)
            {
                child = MakeMediaObject((string)((ImageButton)fe).Content, path);
                if (child is WebBrowser)
                {
                    // to cover the area below /////////////
                    child.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                // Any other element is taken as a Shape and drawn with the current pen: its colour
                // and width come from DefaultDrawingAttributes, with a flat start cap.
                child = fe;
                Shape sp = fe as Shape;
                sp.Stroke = new SolidColorBrush(this.DefaultDrawingAttributes.Color);
                sp.StrokeThickness = this.DefaultDrawingAttributes.Width;
                sp.StrokeStartLineCap = PenLineCap.Flat;
                child.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.SHAPE, fe, null);
            }
            child.RenderTransformOrigin = new Point(0.5, 0.5);
            Point p = new Point(x, y);

            // A given desired size fixes the item's size; without one the item keeps the size the
            // XAML or MakeMediaObject gave it.
            if (dragObject.DesiredSize != null)
            {
                Size size = dragObject.DesiredSize.Value;
                child.Width = size.Width;
                child.Height = size.Height;
            }
            // Left and Top stay at zero, because the position lives in the TranslateTransform at
            // index 2.
            InkCanvas.SetLeft(child, 0);
            InkCanvas.SetTop(child, 0);

            TransformGroup t = new TransformGroup();

            // Order matters: ManipulationDelta and the centring below reach the parts by index,
            // with 0 rotate, 1 scale, 2 translate and 3 matrix.
            t.Children.Add(new RotateTransform(0.0)); t.Children.Add(new ScaleTransform(1.0, 1.0));
            t.Children.Add(new TranslateTransform(0.0, 0.0)); t.Children.Add(new MatrixTransform());

            child.RenderTransform = t;
            child.RenderTransformOrigin = new Point(0.5, 0.5);

            ((TranslateTransform)t.Children[2]).X = x;
            ((TranslateTransform)t.Children[2]).Y = y;

            //	make frameworkobject locate in center
            if (PlaceCenter == true)
            {
                // Centring uses the primary screen. For example, a width of 1920 and a child width
                // of 384 give X = (1920 - 384) / 2 = 768. The height is FullPrimaryScreenHeight,
                // which leaves out the taskbar.
                double w = SystemParameters.PrimaryScreenWidth;
                double h = SystemParameters.FullPrimaryScreenHeight;

                ((TranslateTransform)t.Children[2]).X = (w - child.Width) / 2;
                ((TranslateTransform)t.Children[2]).Y = (h - child.Height) / 2;
            }

            // The ZIndex set next equals the child count after the add. For example, 6 for the
            // sixth child, which is above any item numbered up to 5.
            this.Children.Add(child);

            Panel.SetZIndex(child, this.Children.Count);

            if (this.ChildAdded != null)
                ChildAdded(this, child);

            if (this.ChildSelected != null)
                ChildSelected(child, true);

            // Selecting last raises SelectionChanged, which creates or reuses the adorner and
            // brings the item to the front through UpdateZOrder.
            this.Select(new UIElement[] { child });
        }

        /// <summary>
        /// Places a toolbar item centred on a point with a square size of a third of the usable
        /// screen height. For example, a height of 1050 gives 350 by 350, and the point is moved up
        /// and left by 175, so the item's middle lands on the original point.
        /// </summary>
        public void AddNewItem(string xamlObj, System.Windows.Point position)
        {
            DragObject dragObj = new DragObject();
            dragObj.Xaml = xamlObj;
            double w = SystemParameters.FullPrimaryScreenHeight / 3;
            double h = SystemParameters.FullPrimaryScreenHeight / 3;
            dragObj.DesiredSize = new Size(w, h);
            position.X -= w / 2;
            position.Y -= h / 2;
            ProcessDragObject(dragObj, false, position.X, position.Y, "");
        }

        /// <summary>
        /// Places a file dropped from outside as a 200 by 200 item whose top-left corner is at the
        /// given point. It uses the same four-part transform group as ProcessDragObject so that
        /// touch manipulation works on it.
        /// </summary>
        public void AddDroppedItem(string path, string type, System.Windows.Point position)
        {
            FrameworkElement got = null;
            ItemDesc.CONTENT_TYPE contentType = ItemDesc.CONTENT_TYPE.NONE;

            // The type string decides the control. Any type other than movie, image or xps returns
            // without adding anything.
            if (type == "movie")
            {
                MediaPlayerCtrl media = new MediaPlayerCtrl();
                media.MediaFile = path;
                contentType = ItemDesc.CONTENT_TYPE.MOVIE;
                got = media;
            }
            else if (type == "image")
            {
                Image image = new Image();
                image.Stretch = System.Windows.Media.Stretch.Uniform;

                // The path must form an absolute URI, and the image is loaded from that file.
                BitmapImage src = new System.Windows.Media.Imaging.BitmapImage(new Uri(path));
                image.Source = src;

                contentType = ItemDesc.CONTENT_TYPE.IMAGE;

                got = image;
            }
            else if (type == "xps")
            {
                // The XPS file is opened read-only, and its fixed document sequence is shown in a
                // DocumentViewer.
                XpsDocument doc = new XpsDocument(path, FileAccess.Read);
                DocumentViewer dv = new DocumentViewer();
                dv.Document = doc.GetFixedDocumentSequence();
                got = dv;
            }
            else return;

            // The ItemDesc keeps the file path as its content data, next to the content type
            // chosen above.
            got.Tag = new ItemDesc(contentType, got, path);

            TransformGroup t = new TransformGroup();

            t.Children.Add(new RotateTransform(0.0)); t.Children.Add(new ScaleTransform(1.0, 1.0));
            t.Children.Add(new TranslateTransform(0.0, 0.0)); t.Children.Add(new MatrixTransform());

            got.RenderTransform = t;
            got.RenderTransformOrigin = new Point(0.5, 0.5);

            got.RenderTransformOrigin = new Point(0.5, 0.5);

            ((TranslateTransform)t.Children[2]).X = position.X;
            ((TranslateTransform)t.Children[2]).Y = position.Y;
            // Dropped files always get a fixed 200 by 200 size.
            got.Width = 200;
            got.Height = 200;

            Children.Add(got);
            // As in ProcessDragObject, the ZIndex is the child count after the add, which puts the
            // new item above the others.
            Panel.SetZIndex(got, this.Children.Count);

            if (this.ChildAdded != null)
                ChildAdded(this, got);

            if (this.ChildSelected != null)
                ChildSelected(got, true);



            this.Select(new UIElement[] { got });
        }

        /// <summary>
        /// Builds the control for a toolbar media kind. Kinds that need a file ask for one with an
        /// open dialog when path is empty. If the dialog is cancelled, the control is returned
        /// without content and with the empty path in its ItemDesc. The board is marked modified on
        /// every call, including an unknown name, which returns null.
        /// </summary>
        private FrameworkElement MakeMediaObject(string name, string path)
        {
            IsModified = true;

            switch (name)
            {
                case "movie":
                    {
                        MediaPlayerCtrl got = new MediaPlayerCtrl();
                        got.IsHitTestVisible = true;
                        got.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.MOVIE, got, null);
                        if (string.IsNullOrEmpty(path))
                        {
                            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
                            dialog.DefaultExt = ".wmv";
                            dialog.Filter = "Movie Files (*.wmv;*.avi;*.mpg;*.mov)|*.wmv;*.avi;*.mpg;*.mov|All Files (*.*)|*.*";
                            // ShowDialog returns a nullable bool and Value reads it, so only a
                            // confirmed choice replaces the path.
                            if (dialog.ShowDialog().Value)
                            {
                                path = dialog.FileName;
                            }
                        }

                        // The player gets a file only when one was given or chosen. The ItemDesc
                        // keeps the path either way.
                        if (!string.IsNullOrEmpty(path))
                            got.MediaFile = path;

                        ((ItemDesc)got.Tag).ContentData = path;

                        return got;
                    }

                case "text":
                case "textblock":
                    {
                        // Text blocks and text boxes start at font size 24 with wrapping on. Their
                        // MouseDown handler does nothing.
                        TextBlock got = new System.Windows.Controls.TextBlock();
                        got.TextWrapping = TextWrapping.Wrap;
                        got.FontSize = 24;
                        got.IsHitTestVisible = true;
                        got.MouseDown += new MouseButtonEventHandler(textbox_MouseDown);
                        got.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.TEXTBLOCK, got, null);
                        return got;
                    }

                case "textbox":
                    {
                        TextBox got = new TextBox();
                        got.TextWrapping = TextWrapping.Wrap;
                        got.IsHitTestVisible = true;
                        // The box is read-only, so it shows its text without taking typing.
                        got.IsReadOnly = true;
                        got.FontSize = 24;
                        got.MouseDown += new MouseButtonEventHandler(textbox_MouseDown);
                        got.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.TEXTBOX, got, null);
                        return got;
                    }

                case "label":
                    {
                        Label got = new Label();
                        got.MouseDown += new MouseButtonEventHandler(textbox_MouseDown);
                        got.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.LABEL, got, null);
                        got.IsHitTestVisible = true;
                        got.FontSize = 24;
                        return got;
                    }

                case "image":
                    {
                        Image got = new Image();
                        got.Stretch = System.Windows.Media.Stretch.Uniform;
                        got.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.IMAGE, got, null);
                        if (string.IsNullOrEmpty(path))
                        {
                            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
                            dialog.DefaultExt = ".png";
                            dialog.Filter = "IMAGE Files (*.jpg;*.png;*.gif;*.bmp)|*.jpg;*.png;*.gif;*.bmp|All Files (*.*)|*.*";
                            if (dialog.ShowDialog().Value)
                            {
                                path = dialog.FileName;
                            }
                        }

                        if (!string.IsNullOrEmpty(path))
                        {
                            BitmapImage src = new System.Windows.Media.Imaging.BitmapImage(new Uri(path));
                            got.Source = src;
                        }

                        ((ItemDesc)got.Tag).ContentData = path;

                        return got;
                    }

                case "web":
                    {
                        // A web item is a Frame with its navigation bar hidden, so the page fills
                        // the item.
                        Frame got = new Frame();
                        got.NavigationUIVisibility = NavigationUIVisibility.Hidden;
                        got.Visibility = Visibility.Visible;
                        got.IsHitTestVisible = true;
                        // As every other kind: selecting the item (DrawingItemAdorner) reads its ItemDesc, also when no address was given.
                        got.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.WEB, got, null);
                        // The address dialog opens on every web item. A cancelled dialog returns
                        // an empty frame with the ItemDesc set above.
                        UrlInputWindow inputWindow = new UrlInputWindow();
                        if (inputWindow.ShowDialog().Value)
                        {
                            string url;
                            if (inputWindow.Url.Contains("http://") == false && inputWindow.Url.Contains("https://") == false)
                            {
                                url = "http://" + inputWindow.Url;
                            }
                            else
                            {
                                url = inputWindow.Url;
                            }
                            try
                            {
                                got.Navigate(new Uri(url));

                                // The address is recorded only after navigation starts without an
                                // exception. On a malformed address the frame keeps the ItemDesc
                                // without one.
                                got.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.WEB, got, url);
                            }
                            catch (Exception e) 
                            {
                                MessageBox.Show("url형태가 이 올바르지 않습니다");
                            }
                        }

                        return got;
                    }

                case "flash":
                    {
                        WebBrowser got = new WebBrowser();
                        // The browser starts hidden. Only the chosen file path is recorded in the
                        // ItemDesc; nothing is loaded into the browser here.
                        got.Visibility = Visibility.Hidden;

                        got.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.FLASH, got, null);

                        if (string.IsNullOrEmpty(path))
                        {
                            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
                            dialog.DefaultExt = ".swf";
                            dialog.Filter = "SWF Files (*.swf)|*.swf|All Files (*.*)|*.*";
                            if (dialog.ShowDialog().Value)
                            {
                                path = dialog.FileName;
                            }
                        }

                        ((ItemDesc)got.Tag).ContentData = path;

                        return got;
                    }

                case "ppt":
                    {
                        // A ppt item is a hidden browser as well, and it is also picked as an SWF
                        // file through the dialog.
                        WebBrowser got = new WebBrowser();
                        got.Visibility = Visibility.Hidden;

                        got.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.PPT, got, null);

                        if (string.IsNullOrEmpty(path))
                        {
                            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
                            dialog.DefaultExt = ".swf";
                            dialog.Filter = "Flash SWF Files (*.swf)|*.swf|All Files (*.*)|*.*";
                            if (dialog.ShowDialog().Value)
                            {
                                path = dialog.FileName;
                            }
                        }

                        ((ItemDesc)got.Tag).ContentData = path;

                        return got;
                    }

                case "xaml":
                    {
                        Frame got = new Frame();
                        got.NavigationUIVisibility = NavigationUIVisibility.Hidden;
                        got.Visibility = Visibility.Visible;
                        got.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.XAML, got, null);

                        // Unlike the other file kinds, this case ignores path and always shows the
                        // dialog.
                        Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
                        dialog.DefaultExt = ".xaml";
                        dialog.Filter = "XAML Files (*.xaml)|*.xaml";

                        if (dialog.ShowDialog().Value)
                        {
                            // The frame loads the XAML file, as PrepareCanvasToStart does for a saved item.
                            got.Source = new Uri(dialog.FileName);

                            ((ItemDesc)got.Tag).ContentData = dialog.FileName;
                        }

                        return got;
                    }

                case "xps":
                    {
                        DocumentViewer got = new DocumentViewer();
                        got.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.XPS, got, null);

                        if (string.IsNullOrEmpty(path))
                        {
                            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
                            dialog.DefaultExt = ".xps";
                            dialog.Filter = "XPS Files (*.xps)|*.xps|All Files (*.*)|*.*";
                            if (dialog.ShowDialog().Value)
                            {
                                path = dialog.FileName;
                            }
                        }

                        // The document is loaded only when a path exists. A cancelled dialog
                        // leaves an empty viewer.
                        if (!string.IsNullOrEmpty(path))
                        {
                            XpsDocument doc = new XpsDocument(path, FileAccess.Read);
                            got.Document = doc.GetFixedDocumentSequence();
                        }

                        ((ItemDesc)got.Tag).ContentData = path;

                        return got;
                    }

                case "video":
                case "webcam":
                    {
                        // A capture control is returned with no file. PrepareToSave calls its own
                        // PrepareToSave later.
                        VideoCapureUC got = new VideoCapureUC();
                        got.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.VIDEODEVICE, got, null);
                        return got;
                    }
                default:
                    return null;
            }
        }


        private void textbox_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Opens each dropped file that exists on disk as an item at the drop point. The extension
        /// picks the kind: movie, image or XPS. Missing files and other extensions are skipped
        /// silently, and several files from one drop land on the same point.
        /// </summary>
        private void OpenDropFiles(System.Array arr, Point pt)
        {
            if (arr == null)
                return;
            for (int i = 0; i < arr.Length; i++)
            {
                string file = arr.GetValue(i).ToString();
                System.IO.FileInfo fi = new System.IO.FileInfo(file);
                if (fi.Exists == false)
                    continue;

                // The extension is lower-cased first, so .JPG matches .jpg.
                switch (fi.Extension.ToLower())
                {
                    case ".wmv":
                    case ".avi":
                    case ".divx":
                    case ".mov":
                    case ".mp4":
                    case ".mpg":
                    case ".mpeg":
                        AddDroppedItem(file, "movie", pt);
                        break;
                    case ".jpg":
                    case ".gif":
                    case ".png":
                    case ".bmp":
                        AddDroppedItem(file, "image", pt);
                        break;
                    case ".xps":
                        AddDroppedItem(file, "xps", pt);
                        break;
                }

            }
        }

        private void DrawingCanvas_SelectionChanging(object sender, InkCanvasSelectionChangingEventArgs e)
        {
        }

        /// <summary>
        /// Does nothing before the first selection, because the adorner root is created only in
        /// DrawingCanvas_SelectionChanged. After that, Cleanup clears the adorner while keeping it
        /// in the layer.
        /// </summary>
        public void ClearAdornerLayer()
        {
            // first remove all adorners
            if (mAdornerRoot == null)
                return;

            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this);
            mAdornerRoot.Cleanup();


        }

        /// <summary>
        /// Reset drawing adorners visual elements, 
        /// thus applying any new properties that
        /// designers changed.
        /// </summary>
        public void ResetAdornerLayer()
        {
            // first remove all adorners
            if (mAdornerRoot == null)
                return;

            // The adorner redraws its visuals and picks up changed properties, without changing
            // which items are selected.
            mAdornerRoot.InvalidateUI();
        }

        // if user clicks directly on the canvas, then clear the other ItemAdorner
        // if any; each press starts its own undo step, apart from a toolbar or menu change before it
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Each press starts a new operation number, so strokes and moves that follow are
            // stamped apart from earlier ones.
            _editingOperationCount++;
            // The item adorner is cleared before the base ink or selection handling sees the
            // press.
            ClearAdornerLayer();
            base.OnPreviewMouseLeftButtonDown(e);
        }

        /// <summary>
        /// Single adorner for the selection. It is added to the adorner layer once and reused, and
        /// stays null until the first non-empty selection.
        /// </summary>
        RotatingStrokesAdorner mAdornerRoot;


        public RotatingStrokesAdorner AdornerRoot
        {
            get { return mAdornerRoot; }
        }

        /// <summary>
        /// Refreshes the selection adorner after the selection changes. While the adorner freezes
        /// its selection, the event is ignored. An empty selection clears the adorner. Otherwise
        /// each selected element that takes hits is brought to the front, the adorner is created
        /// the first time, and InitSelection rebuilds it for the new selection.
        /// </summary>
        private void DrawingCanvas_SelectionChanged(object sender, EventArgs e)
        {

            //	this because of memory leak
            if (mAdornerRoot != null && mAdornerRoot.FreezeSelection == true)
                return;

            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this);

            // An empty selection has empty bounds, and that is the sign used here for "nothing
            // selected".
            if (GetSelectionBounds().IsEmpty == true)
            {
                ClearAdornerLayer();
                return;
            }

            foreach (UIElement element in GetSelectedElements())
            {
                if (element.IsHitTestVisible)
                    UpdateZOrder(element, true);
            }

            if (mAdornerRoot == null)
            {
                // Created once on the first real selection. Later selections reuse this same
                // adorner.
                mAdornerRoot = new RotatingStrokesAdorner(this);
                adornerLayer.Add(mAdornerRoot);
            }

            mAdornerRoot.InitSelection();
        }

        private void ResizeItem(UIElement ele, System.Windows.Media.TranslateTransform tx)
        {
        }

        /// <summary>
        /// The board itself never starts a manipulation; only items on it do. For an item, deltas
        /// are reported in the board's coordinates, the same space as the TranslateTransform
        /// offsets.
        /// </summary>
        private void DrawingCanvas_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            if (e.Source is DrawingCanvas) // sender is always this canvas; the item is the source
                return;

            FrameworkElement element = (FrameworkElement)sender;
            IEnumerable<IManipulator> manipulators = e.Manipulators;

            e.ManipulationContainer = this;
            e.Handled = true;
        }

        /// <summary>
        /// Applies a touch delta to an item through its transform group by index: scale at 1,
        /// rotation at 0 and translation at 2. The group must be built as in ProcessDragObject.
        /// During inertia the motion is stopped once the item's transformed bounds are no longer
        /// wholly inside the board.
        /// </summary>
        private void DrawingCanvas_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            if (e.Source is DrawingCanvas)
                return;

            ManipulationDelta delta = e.DeltaManipulation;

            FrameworkElement fe = e.Source as FrameworkElement;

            TransformGroup tg = fe.RenderTransform as TransformGroup;

            // The scale centre is the element's midpoint in its own coordinates, so a pinch grows
            // the item about its middle. For example, a 200 by 100 item scales about (100, 50).
            Point elementCenter = new Point(fe.ActualWidth / 2, fe.ActualHeight / 2);

            ((ScaleTransform)tg.Children[1]).CenterX = elementCenter.X;
            ((ScaleTransform)tg.Children[1]).CenterY = elementCenter.Y;


            ((ScaleTransform)tg.Children[1]).ScaleX *= delta.Scale.X;
            ((ScaleTransform)tg.Children[1]).ScaleY *= delta.Scale.Y;

            // Continuation of the manipulation
            ((RotateTransform)tg.Children[0]).Angle += delta.Rotation;

            // Continuation of the manipulation
            ((TranslateTransform)tg.Children[2]).X += delta.Translation.X;
            ((TranslateTransform)tg.Children[2]).Y += delta.Translation.Y;

            // Scale factors multiply, while the angle and offsets add. For example, scale 1.0
            // followed by deltas of 1.1 and 1.2 gives 1.32. Layout is invalidated after the parts
            // change.
            fe.InvalidateArrange();
            fe.InvalidateMeasure();


            e.Handled = true;

            //inertia
            if (e.IsInertial)
            {
                // The container is the board's render size, and the item's box is its render size
                // passed through the whole transform group.
                var containerBounds = new Rect(((FrameworkElement)e.ManipulationContainer).RenderSize);
                var rectBounds = fe.RenderTransform.TransformBounds(new Rect(fe.RenderSize));

                // if the element is completely out of bounds, stop the inertia:
                if (e.IsInertial && !containerBounds.Contains(rectBounds))
                {
                    // Report boundaries to the Manipulatable object to stop the inertia:
                    e.ReportBoundaryFeedback(e.DeltaManipulation);

                    // When ReportBoundaryFeedback called Complete is not strictly necessary
                    e.Complete();
                }
            }
        }

        /// <summary>
        /// Sets how fast inertia slows each part of the motion after the fingers lift. Each part
        /// starts from the velocity measured at release. WPF reads decelerations in DIPs or degrees
        /// per millisecond squared.
        /// </summary>
        private void DrawingCanvas_ManipulationInertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
        {
            // Decrease the velocity of the Rectangle's movement by 
            // 10 inches per second every second:
            // (10 inches * 96 pixels per inch / 1000ms^2)
            e.TranslationBehavior = new InertiaTranslationBehavior()
            {
                InitialVelocity = e.InitialVelocities.LinearVelocity,
                DesiredDeceleration = 10.0 * 96.0 / (1000.0 * 1000.0)
            };

            // The expansion deceleration is 96 / 10 = 9.6 DIPs per ms squared, far larger than the
            // translation's 0.00096, so growth from inertia dies almost at once.
            e.ExpansionBehavior = new InertiaExpansionBehavior()
            {
                InitialVelocity = e.InitialVelocities.ExpansionVelocity,
                DesiredDeceleration = 96.0 / 10
            };

            // 720 / (1000 * 1000) = 0.00072 degrees per ms squared, which takes 720 degrees per
            // second off the spin every second.
            e.RotationBehavior = new InertiaRotationBehavior()
            {
                InitialVelocity = e.InitialVelocities.AngularVelocity,
                DesiredDeceleration = 720.0 / (1000.0 * 1000.0)
            };
            e.Handled = true;
        }

        /// <summary>
        /// Turns each change to Strokes into an undo entry that records the editing mode and the
        /// current operation number. The added and removed lists are copied into new collections
        /// for the entry. A stroke replaced in InitCustomStroke arrives here twice, once removed
        /// and once added, and both entries get the same number.
        /// </summary>
        void Strokes_StrokesChanged(object sender, StrokeCollectionChangedEventArgs e)
        {
            StrokeCollection addedStrokes = new StrokeCollection(e.Added);
            StrokeCollection removedStrokes = new StrokeCollection(e.Removed);
            CommandItem cmdItem =
                new StrokesAddedOrRemovedCI(_cmdStack, this.EditingMode, addedStrokes, removedStrokes, _editingOperationCount);
            _cmdStack.Enqueue(cmdItem);
        }

        /// <summary>
        /// Advances the operation number on release, so strokes drawn after this press are kept
        /// apart from earlier ones.
        /// </summary>
        private void MyInkCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _editingOperationCount++;
        }

        /// <summary>
        /// Records a move or resize of the selection as an undo entry, keeping the selected strokes
        /// with the old and new rectangles. Selected elements are not part of the entry.
        /// </summary>
        private void MyInkCanvas_SelectionMovingOrResizing(object sender,
            InkCanvasSelectionEditingEventArgs e)
        {
            Rect newRect = e.NewRectangle;
            Rect oldRect = e.OldRectangle;

            // A move or resize that would push the selection past the top or left edge is pinned
            // to zero on that side. The size is kept. The undo entry is recorded with the
            // pinned rectangle.
            if (newRect.Top < 0 || newRect.Left < 0)
            {
                // For example, a new rectangle at (-20, 30) that is 100 by 50 becomes (0, 30),
                // still 100 by 50.
                Rect newRect2 = new Rect(
                    newRect.Left < 0 ? 0 : newRect.Left,
                    newRect.Top < 0 ? 0 : newRect.Top,
                    newRect.Width,
                    newRect.Height);
                e.NewRectangle = newRect2;
            }

            CommandItem cmdItem =
                new SelectionMovedOrResizedCI(_cmdStack, GetSelectedStrokes(), e.NewRectangle, oldRect, _editingOperationCount);
            _cmdStack.Enqueue(cmdItem);
        }

        #region "Z-Order Functions"

        /// <summary>
        /// Moves a child to the top or bottom of the stacking order and shifts the others by one to
        /// close the gap. Bringing to front targets the count of non-collapsed children minus one.
        /// For example, with five visible children an element at 1 goes to 4, and the children at
        /// 2, 3 and 4 drop to 1, 2 and 3. Sending to back targets 0 and raises every child below
        /// the element by one.
        /// </summary>
        public void UpdateZOrder(UIElement element, bool bringToFront)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            if (!this.Children.Contains(element))
                throw new ArgumentException("Must be a child element of the Canvas.", "element");

            // Determine the Z-index for the reference element.
            int elementNewIndex = -1;

            if (bringToFront)
            {
                foreach (UIElement child in this.Children)
                {
                    if (child.Visibility != Visibility.Collapsed)
                    {
                        elementNewIndex++;
                    }
                }
            }
            else
            {
                elementNewIndex = 0;
            }

            // Lower all elements which are above the reference element (when 
            // bringing to front); or raise all elements which are below the 
            // reference element (when sending to back).
            int offset = (elementNewIndex == 0 ? +1 : -1);
            // The element's old index decides which other children are shifted. Only children
            // above it (for front) or below it (for back) move.
            int elementCurrentIndex = Panel.GetZIndex(element);

            foreach (UIElement child in this.Children)
            {
                // Do not change the Z-index of the reference element.
                if (child == element)
                {
                    Panel.SetZIndex(element, elementNewIndex);
                }
                else
                {
                    // Determine if the current element is above or below the reference element.
                    int currElementIndex = Panel.GetZIndex(child);

                    if ((bringToFront && elementCurrentIndex < currElementIndex) ||
                        (!bringToFront && currElementIndex < elementCurrentIndex))
                    {
                        Panel.SetZIndex(child, currElementIndex + offset);
                    }
                }
            }
        }

        /// <summary>
        /// Swaps a child with its neighbour one step up or down, clamped to 0 and to the child
        /// count minus one. For example, an element at 2 going forward takes index 3, and the child
        /// that held 3 gets 2. At a clamp edge the index stays the same and no other child changes.
        /// </summary>
        public void MoveZOrderByOneStep(UIElement element, bool bringToFront)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            if (!this.Children.Contains(element))
                throw new ArgumentException("Must be a child element of the Canvas.", "element");

            int elementCurrentIndex = Panel.GetZIndex(element);
            int elementNewIndex = -1;

            if (bringToFront)
            {
                elementNewIndex = elementCurrentIndex + 1;

                if (elementNewIndex >= this.Children.Count)
                    elementNewIndex = this.Children.Count - 1;
            }
            else
            {
                elementNewIndex = elementCurrentIndex - 1;

                if (elementNewIndex < 0)
                    elementNewIndex = 0;
            }

            foreach (UIElement child in this.Children)
            {
                // Do not change the Z-index of the reference element.
                if (child == element)
                {
                    Panel.SetZIndex(element, elementNewIndex);
                }
                else
                {
                    int currElementIndex = Panel.GetZIndex(child);

                    if (elementNewIndex == currElementIndex)
                    {
                        Panel.SetZIndex(child, elementCurrentIndex);
                    }
                }
            }
        }

        #endregion

        #region "Undo Redo"
        /// <summary>
        /// Both calls hand straight to the command stack; Ctrl+Z and Ctrl+Shift+Z in OnKeyDown
        /// reach them as well.
        /// </summary>
        public void Undo()
        {
            _cmdStack.Undo();
        }
        public void Redo()
        {
            _cmdStack.Redo();
        }
        #endregion

        #region "Pen Enhancement - Apply New Brushes"

        public int LineWidth { get; set; }
        public int LineMaxWidth { get; set; }

        // for custom path brush
        System.Windows.Shapes.Path mRefPenPath;
        /// <summary>
        /// Sets the reference path for the custom path brush and copies its look into
        /// DefaultDrawingAttributes: width from its stroke thickness, and colour from its stroke.
        /// Setting null leaves the attributes unchanged.
        /// </summary>
        public System.Windows.Shapes.Path RefPenPath
        {
            get { return mRefPenPath; }
            set
            {
                mRefPenPath = value;
                if (mRefPenPath != null)
                {
                    this.DefaultDrawingAttributes.Width = mRefPenPath.StrokeThickness;
                    // A crayon's tip is three times as tall as it is wide. For example, a
                    // thickness of 4 gives width 4 and height 12.
                    if (mCurMyBrush == MyBrushTypes.CrayonBrush)
                        this.DefaultDrawingAttributes.Height = mRefPenPath.StrokeThickness * 3;
                    else
                        this.DefaultDrawingAttributes.Height = mRefPenPath.StrokeThickness;

                    // The stroke brush must be a SolidColorBrush for its colour to be read.
                    if (mRefPenPath.Stroke != null)
                        this.DefaultDrawingAttributes.Color = ((SolidColorBrush)mRefPenPath.Stroke).Color;
                }
            }
        }

        MyBrushTypes mCurMyBrush = MyBrushTypes.PenBrush;
        /// <summary>
        /// Selects the brush. Highlighter mode is reset and the saved renderer is restored before
        /// anything else, so each switch starts from the plain pen. Brushes with a special live
        /// look then install their own DynamicRenderer built on DefaultDrawingAttributes. After a
        /// stroke ends, OnStrokeCollected uses the value stored here to pick the stroke type.
        /// </summary>
        public MyBrushTypes BrushType
        {
            get { return mCurMyBrush; }
            set
            {
                mCurMyBrush = value;

                // NOTE : 
                // alpha channel is checked only when isHighlighter is true
                this.DefaultDrawingAttributes.IsHighlighter = false;

                // first restore the user default renderer
                if (origRenderer != null)
                    this.DynamicRenderer = origRenderer;

                switch (value)
                {
                    case MyBrushTypes.None:
                    case MyBrushTypes.PenBrush:
                        if (origRenderer != null)
                        {
                            this.DynamicRenderer = origRenderer;
                        }
                        break;

                    // The custom path renderer is built from the path held in RefPenPath at this
                    // moment. Changing RefPenPath later does not rebuild the renderer, so it is
                    // set before this brush is chosen.
                    case MyBrushTypes.CustomPathBrush:
                        {
                            CustomPathRenderer pr = new CustomPathRenderer(mRefPenPath);
                            pr.DrawingAttributes = this.DefaultDrawingAttributes;
                            this.DynamicRenderer = pr;
                        }
                        break;

                    case MyBrushTypes.AirBrush:
                        {
                            AirBrushRenderer abr = new AirBrushRenderer();
                            this.DynamicRenderer = abr;
                            abr.DrawingAttributes = this.DefaultDrawingAttributes;
                        }
                        break;

                    // No renderer is made for these two; the pen renderer stays and only
                    // IsHighlighter changes.
                    case MyBrushTypes.CalligraphyBrush:
                    case MyBrushTypes.CrayonBrush:
                        {
                            // crayon is the same as setting calligraphy attributes ignored pressure
                            this.DefaultDrawingAttributes.IsHighlighter = true;
                        }
                        break;

                    case MyBrushTypes.DottedLineBrush:
                        {
                            DottedLineRenderer dlr = new DottedLineRenderer();
                            dlr.DrawingAttributes = this.DefaultDrawingAttributes;
                            this.DynamicRenderer = dlr;
                        }
                        break;

                    case MyBrushTypes.DashedLineBrush:
                        {
                            DashedLineRenderer dlr = new DashedLineRenderer();
                            dlr.DrawingAttributes = this.DefaultDrawingAttributes;
                            this.DynamicRenderer = dlr;
                        }
                        break;

                    case MyBrushTypes.PressureBrush:
                        {
                            PressureRenderer pstr = new PressureRenderer();
                            pstr.DrawingAttributes = this.DefaultDrawingAttributes;
                            this.DynamicRenderer = pstr;
                        }
                        break;

                    // The oil, shape, text, gesture and animation brushes keep the pen renderer.
                    // The shape and text brushes act only through the recognition timers in
                    // OnStrokeCollected.
                    case MyBrushTypes.OilBrush:
                        break;

                    case MyBrushTypes.ShapeBrush:
                        break;

                    case MyBrushTypes.TextBrush:
                        break;

                    case MyBrushTypes.GestureBrush:
                        break;

                    case MyBrushTypes.AnimationBrush:
                        break;
                }
            }
        }

        /// <summary>
        /// Time of the last collected stroke. A gap of more than two seconds makes
        /// OnStrokeCollected start a new gathering.
        /// </summary>
        DateTime mStrokeStartTime = DateTime.Now;
        /// <summary>
        /// Strokes gathered for recognition when nothing is selected. PenToText and PenToShape read
        /// it, and it is cleared after a successful recognition or after a two-second pause.
        /// </summary>
        StrokeCollection mStrokesGathered = new StrokeCollection();

        #region "Apply Pens"

        /// <summary>
        /// Swaps a collected stroke for the stroke class of its brush. The original is removed from
        /// Strokes, the replacement is added, and the replacement is returned. Brushes without a
        /// custom stroke class return null and the stroke stays as collected. InitResources also
        /// calls this for loaded strokes that carry a brush type.
        /// </summary>
        protected System.Windows.Ink.Stroke InitCustomStroke(MyBrushTypes brushType, System.Windows.Ink.Stroke strk)
        {
            switch (brushType)
            {
                case MyBrushTypes.CustomPathBrush:
                    {
                        DrawingAttributes da = new DrawingAttributes();
                        CustomPathStroke cs = new CustomPathStroke(strk.StylusPoints, mRefPenPath);
                        // Remove then Add raises StrokesChanged twice, which queues two undo
                        // entries with the same operation number.
                        Strokes.Remove(strk);
                        Strokes.Add(cs);

                        return cs;
                    }

                case MyBrushTypes.AirBrush:
                    {
                        // The air brush stroke is the one handed back by the AirBrushRenderer, not
                        // one built from the collected points. DynamicRenderer must still be that
                        // renderer at this point.
                        Stroke bcs = ((AirBrushRenderer)this.DynamicRenderer).GetCustomStroke();
                        Strokes.Remove(strk);
                        Strokes.Add(bcs);

                        return bcs;
                    }

                case MyBrushTypes.DottedLineBrush:
                    {
                        DottedStroke cs = new DottedStroke(strk.StylusPoints, strk.DrawingAttributes.Color, strk.DrawingAttributes.Width);
                        Strokes.Remove(strk);
                        Strokes.Add(cs);

                        return cs;
                    }

                case MyBrushTypes.DashedLineBrush:
                    {
                        DrawingAttributes da = new DrawingAttributes();
                        DashedStroke cs = new DashedStroke(strk.StylusPoints, strk.DrawingAttributes.Color, strk.DrawingAttributes.Width);
                        Strokes.Remove(strk);
                        Strokes.Add(cs);

                        return cs;
                    }

                case MyBrushTypes.PressureBrush:
                    {
                        PressureStroke cs = new PressureStroke(strk.StylusPoints, strk.DrawingAttributes.Color, strk.DrawingAttributes.Width);

                        Strokes.Remove(strk);
                        Strokes.Add(cs);

                        return cs;
                    }
            }

            // The pen, calligraphy, crayon and recognition brushes end here.
            return null;
        }
        #endregion


        /// <summary>
        /// A replaced stroke is reported to the base class in place of the original stroke.
        /// Collected strokes are gathered for recognition, and the shape or text timer is
        /// restarted. The base class never gets the original stroke, so no StrokeCollected event is
        /// raised for it.
        /// </summary>
        protected override void OnStrokeCollected(InkCanvasStrokeCollectedEventArgs e)
        {
            // The replacement, when there is one, is handed to the base class. For brushes without
            // a replacement, stk is null and the base is skipped, so no StrokeCollected event
            // fires for those strokes.
            Stroke stk = InitCustomStroke(mCurMyBrush, e.Stroke);
            if (stk != null)
            {
                InkCanvasStrokeCollectedEventArgs e2 = new InkCanvasStrokeCollectedEventArgs(stk);
                base.OnStrokeCollected(e2);
            }

            // For example, strokes at 0 s and 1.5 s are gathered together. A stroke at 4 s first
            // clears the gathering, because more than two seconds passed.
            if (DateTime.Now - mStrokeStartTime > TimeSpan.FromSeconds(2))
                mStrokesGathered.Clear();

            if (stk != null)
                mStrokesGathered.Add(stk);
            else
                mStrokesGathered.Add(e.Stroke);
            mStrokeStartTime = DateTime.Now;

            // shape recognition
            if (mCurMyBrush == MyBrushTypes.ShapeBrush)
            {
                // Restarting pushes recognition to one second after this stroke, so continued
                // writing keeps postponing it.
                if (shapePenTimer.IsEnabled == true)
                    shapePenTimer.Stop();
                shapePenTimer.Start();
            }
            else if (mCurMyBrush == MyBrushTypes.TextBrush)
            {
                if (textPenTimer.IsEnabled == true)
                    textPenTimer.Stop();
                textPenTimer.Start();
            }

            e.Handled = true;
        }

        /// <summary>
        /// Recognizers found on the first call and kept for later calls. topLanguageIDs holds the
        /// first language of each recognizer that lists any.
        /// </summary>
        InkRecognizerCollection recos;
        List<int> topLanguageIDs;

        /// <summary>
        /// Runs ink analysis on the strokes and returns the recognised text. Null or empty input
        /// returns an empty string without analysis. Any exception shows a message and returns an
        /// empty string. A result starting with Other counts as nothing recognised.
        /// </summary>
        public string GetStrokesText(bool bKorean, StrokeCollection strkes)
        {
            if (strkes == null || strkes.Count == 0)
                return "";

            string recoString = "";

            try
            {
                InkAnalyzer ia = new InkAnalyzer();
                if (recos == null)
                {
                    recos = ia.GetInkRecognizersByPriority();
                    topLanguageIDs = new List<int>();
                    foreach (InkRecognizer r in recos)
                    {
                        if (r.GetLanguages().Length > 0)
                            topLanguageIDs.Add(r.GetLanguages()[0]);
                    }
                }
                ia.AnalysisModes = AnalysisModes.AutomaticReconciliationEnabled;
                ia.AddStrokes(strkes);

                if (bKorean == true)
                {
                    ia.SetStrokesLanguageId(strkes, 1042); // ko-KR
                }
                else
                {
                    // Without the Korean flag, the first language of the highest-priority
                    // recognizer is used. If no recognizer lists a language, this throws, and the
                    // catch below returns an empty string.
                    ia.SetStrokesLanguageId(strkes, topLanguageIDs[0]);
                }

                AnalysisStatus status = ia.Analyze();
                recoString = ia.GetRecognizedString();

                if (status.Successful)
                {
                    if (recoString.StartsWith("Other"))
                        recoString = "";

                    // On success only the warnings are written to the console; the recognised
                    // string is returned either way.
                    System.Console.WriteLine(status.Warnings);
                }
                else
                    System.Console.WriteLine("인식 실패");

                ia.Dispose();
            }
            catch (Exception )
            {
                System.Windows.MessageBox.Show("No recognizer supported, This function is supported only in Windows 7.");
                return "";
            }

            return recoString;
        }
        /// <summary>
        /// Replaces handwriting with a text block. Selected strokes are used, or the gathered
        /// strokes when nothing is selected. The block takes the strokes' bounding box for its
        /// position and size, and its font is half the box height. The strokes leave the board only
        /// when recognition returns text.
        /// </summary>
        public void PenToText(bool bKoreanLanguage)
        {
            StrokeCollection strkes = GetSelectedStrokes();

            if (strkes == null || strkes.Count == 0)
            {
                strkes = mStrokesGathered;
            }

            string recoString = GetStrokesText(bKoreanLanguage, strkes);

            if (!string.IsNullOrEmpty(recoString))
            {
                // The box starts from the first and last strokes and grows over all of them, so it
                // ends as their union. For example, strokes spanning x 10 to 50 and x 40 to 120
                // give minX 10 and maxX 120.
                Rect fs = strkes[0].GetBounds();
                Rect es = strkes[strkes.Count - 1].GetBounds();
                double minX = fs.X;
                double minY = fs.Y;
                double maxX = es.X + es.Width;
                double maxY = es.Y + es.Height;

                for (int i = 0; i < strkes.Count; i++)
                {
                    Rect rect = strkes[i].GetBounds();
                    if (minX > rect.X)
                        minX = rect.X;

                    if (minY > rect.Y)
                        minY = rect.Y;

                    if (maxX < rect.X + rect.Width)
                        maxX = rect.X + rect.Width;
                    if (maxY < rect.Y + rect.Height)
                        maxY = rect.Y + rect.Height;
                }

                // For example, strokes from y 100 to y 160 give height 60 and font size 30.
                double height = maxY - minY;

                FrameworkElement got = null;

                got = new TextBlock()
                {
                    Foreground = new SolidColorBrush(this.DefaultDrawingAttributes.Color),
                    Text = recoString,
                    FontSize = height / 2
                };

                TransformGroup t = new TransformGroup();

                t.Children.Add(new RotateTransform(0.0)); t.Children.Add(new ScaleTransform(1.0, 1.0));
                t.Children.Add(new TranslateTransform(0.0, 0.0)); t.Children.Add(new MatrixTransform());

                got.RenderTransform = t;

                ((TranslateTransform)t.Children[2]).X = minX;
                ((TranslateTransform)t.Children[2]).Y = minY;

                // The block is placed by its translation at the top-left corner of the box and
                // sized to it, so the text replaces the ink in the same spot.
                got.Width = maxX - minX;
                got.Height = maxY - minY;
                if (got is TextBlock)
                    got.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.TEXTBLOCK, got, recoString);
                else
                    got.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.SHAPE, got, null);

                got.Visibility = Visibility.Visible;

                // Releasing the mouse on this block later opens the inline editor in
                // TextBlock_MouseLeftButtonUp.
                if (got is TextBlock)
                    ((TextBlock)got).MouseLeftButtonUp += new MouseButtonEventHandler(TextBlock_MouseLeftButtonUp);

                got.IsManipulationEnabled = true;

                Children.Add(got);

                // The recognised strokes leave the board, which queues undo entries, and the
                // collection is emptied. When it is mStrokesGathered, the next gathering starts
                // empty.
                Strokes.Remove(strkes);

                strkes.Clear();
            }
        }

        /// <summary>
        /// Replaces handwriting with a shape picked from the start of the recognised name, sized to
        /// the strokes' bounding box. Selected strokes are used, or the gathered strokes when
        /// nothing is selected. A name with no match leaves the strokes as they are.
        /// </summary>
        public void PenToShape(bool bKoreanLanguage)
        {
            StrokeCollection strkes = GetSelectedStrokes();

            if (strkes == null || strkes.Count == 0)
            {
                strkes = mStrokesGathered;
            }

            // Shape names are always read with the non-Korean recognizer language.
            string recoString = GetStrokesText(false, strkes);

            if (!string.IsNullOrEmpty(recoString))
            {
                Rect fs = strkes[0].GetBounds();
                Rect es = strkes[strkes.Count - 1].GetBounds();
                double minX = fs.X;
                double minY = fs.Y;
                double maxX = es.X + es.Width;
                double maxY = es.Y + es.Height;

                for (int i = 0; i < strkes.Count; i++)
                {
                    Rect rect = strkes[i].GetBounds();
                    if (minX > rect.X)
                        minX = rect.X;

                    if (minY > rect.Y)
                        minY = rect.Y;

                    if (maxX < rect.X + rect.Width)
                        maxX = rect.X + rect.Width;
                    if (maxY < rect.Y + rect.Height)
                        maxY = rect.Y + rect.Height;
                }


                FrameworkElement hostElement = null;

                // Rectangles and squares both become a Rectangle; circles and ellipses both become
                // an Ellipse.
                if (recoString.StartsWith("Rectangle") || recoString.StartsWith("Square"))
                {
                    hostElement = new Rectangle()
                    {
                        Stroke = new SolidColorBrush(this.DefaultDrawingAttributes.Color),
                        StrokeThickness = this.DefaultDrawingAttributes.Width,
                        StrokeEndLineCap = PenLineCap.Flat,
                        Stretch = Stretch.Fill,
                        Fill = System.Windows.Media.Brushes.Transparent
                    };
                }
                else if (recoString.StartsWith("Circle") || recoString.StartsWith("Ellipse"))
                {
                    hostElement = new Ellipse()
                    {
                        Stroke = new SolidColorBrush(this.DefaultDrawingAttributes.Color),
                        StrokeEndLineCap = PenLineCap.Flat,
                        Stretch = Stretch.Fill,
                        StrokeThickness = this.DefaultDrawingAttributes.Width,
                        Fill = System.Windows.Media.Brushes.Transparent
                    };
                }
                else if (recoString.StartsWith("Triangle"))
                {
                    // The points describe the outline inside a 60 by 60 frame. Stretch.Fill scales
                    // them to the item size. For example, in a 120 by 90 box the apex (30, 0)
                    // lands at (60, 0).
                    hostElement = new Polyline()
                    {
                        Stroke = new SolidColorBrush(this.DefaultDrawingAttributes.Color),
                        StrokeEndLineCap = PenLineCap.Flat,
                        Stretch = Stretch.Fill,
                        Fill = System.Windows.Media.Brushes.Transparent,
                        StrokeThickness = this.DefaultDrawingAttributes.Width,
                        Points = {
							new Point(30, 0),
							new Point(0, 60),
							new Point(60, 60),
							new Point(30, 0) }
                    };
                }
                else if (recoString.StartsWith("IsoscelesTriangle"))
                {
                    hostElement = new Polyline()
                    {
                        Stroke = new SolidColorBrush(this.DefaultDrawingAttributes.Color),
                        StrokeEndLineCap = PenLineCap.Flat,
                        Stretch = Stretch.Fill,
                        Fill = System.Windows.Media.Brushes.Transparent,
                        StrokeThickness = this.DefaultDrawingAttributes.Width,
                        Points = {
							new Point(0, 0),
							new Point(0, 60),
							new Point(60, 30),
							new Point(0, 0) }
                    };
                }
                else if (recoString.StartsWith("EquilateralTriangle"))
                {
                    hostElement = new Polyline()
                    {
                        Stroke = new SolidColorBrush(this.DefaultDrawingAttributes.Color),
                        StrokeEndLineCap = PenLineCap.Flat,
                        Stretch = Stretch.Fill,
                        Fill = System.Windows.Media.Brushes.Transparent,
                        StrokeThickness = this.DefaultDrawingAttributes.Width,
                        Points = {
							new Point(30, 0),
							new Point(0, 60),
							new Point(60, 60),
							new Point(30, 0) }
                    };
                }
                else if (recoString.StartsWith("Pentagon") || recoString.StartsWith("Diamond"))
                {
                    hostElement = new Polyline()
                    {
                        Stroke = new SolidColorBrush(this.DefaultDrawingAttributes.Color),
                        StrokeEndLineCap = PenLineCap.Flat,
                        Stretch = Stretch.Fill,
                        Fill = System.Windows.Media.Brushes.Transparent,
                        StrokeThickness = this.DefaultDrawingAttributes.Width,
                        Points = {
							new Point(30, 0),
							new Point(5, 20),
							new Point(14, 50),
							new Point(46, 50),
							new Point(55, 20),
							new Point(30, 0) }
                    };
                }

                // A name with no match leaves hostElement null, so the strokes stay on the board
                // and the gathering is kept.
                if (hostElement != null)
                {
                    TransformGroup t = new TransformGroup();

                    t.Children.Add(new RotateTransform(0.0)); t.Children.Add(new ScaleTransform(1.0, 1.0));
                    t.Children.Add(new TranslateTransform(0.0, 0.0)); t.Children.Add(new MatrixTransform());

                    hostElement.RenderTransform = t;

                    ((TranslateTransform)t.Children[2]).X = minX;
                    ((TranslateTransform)t.Children[2]).Y = minY;

                    // Width and height copy the stroke box, so the stretched outline covers the
                    // area the hand drew.
                    hostElement.Width = maxX - minX;
                    hostElement.Height = maxY - minY;

                    hostElement.IsManipulationEnabled = true;
                    hostElement.Visibility = Visibility.Visible;
                    hostElement.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.SHAPE, hostElement, null);

                    Children.Add(hostElement);
                    Strokes.Remove(strkes);
                    strkes.Clear();
                }
            }
        }

        /// <summary>
        /// Runs shape recognition once, one second after the last stroke. When no recognizer is
        /// known to exist, a message is shown and the brush reverts to the pen. An exception during
        /// recognition clears IsRecognizerExist, so later ticks go straight to the message.
        /// </summary>
        private void shapePenTimer_Tick(object sender, EventArgs e)
        {
            if (!IsRecognizerExist)
            {
                MessageBox.Show("Recognizer not found.It exist in XP tabulet edition or window vista or window 7");
                this.BrushType = MyBrushTypes.PenBrush;
                return;
            }

            try
            {
                PenToShape(false);
            }
            catch (Exception )
            {
                this.BrushType = MyBrushTypes.PenBrush;
                IsRecognizerExist = false;
                MessageBox.Show("Recognizer not found.It exist in XP tabulet edition or window vista or window 7");
            }

            // Stopping here means each restart from OnStrokeCollected gives a single tick.
            shapePenTimer.Stop();
        }

        /// <summary>
        /// Starts true and is cleared by either recognition timer after a failure. From then on
        /// both timers show the message without trying again.
        /// </summary>
        public bool IsRecognizerExist
            = true;

        /// <summary>
        /// Same flow as shapePenTimer_Tick, but it turns the gathered or selected strokes into
        /// text.
        /// </summary>
        private void textPenTimer_Tick(object sender, EventArgs e)
        {
            if (!IsRecognizerExist)
            {
                MessageBox.Show("Recognizer not found.It exist in XP tabulet edition or window vista or window 7");
                this.BrushType = MyBrushTypes.PenBrush;
                return;
            }
            try
            {
                PenToText(false);
            }
            catch (Exception )
            {
                this.BrushType = MyBrushTypes.PenBrush;
                IsRecognizerExist = false;
                MessageBox.Show("Recognizer not found.It exist in XP tabulet edition or window vista or window 7");
            }

            textPenTimer.Stop();
        }

        /// <summary>
        /// Rebuilds custom strokes for loaded ink. Each stroke that stores a brush type in its
        /// property data is passed to InitCustomStroke with that type, and is replaced by the
        /// matching stroke class.
        /// </summary>
        public void InitResources()
        {
            base.OnApplyTemplate();
            // The strokes are copied to an array first, because InitCustomStroke removes and adds
            // strokes. Enumerating Strokes itself while it changes would throw.
            Stroke[] scds = new Stroke[Strokes.Count];
            Strokes.CopyTo(scds, 0);
            foreach (System.Windows.Ink.Stroke sc in scds)
            {
                // Strokes without the brush-type property keep their plain form.
                if (sc.ContainsPropertyData(CustomStroke.MyBurshTypePropDataId))
                {
                    MyBrushTypes bt = (MyBrushTypes)sc.GetPropertyData(CustomStroke.MyBurshTypePropDataId);
                    InitCustomStroke(bt, sc);
                }
            }

            this.InvalidateVisual();
        }

        #region "Text Input"

        /// <summary>
        /// The one text box open for editing a recognised text block. It is null when none is open,
        /// and TextBlock_MouseLeftButtonUp requires that before it opens another.
        /// </summary>
        TextBox mInputBox;

        /// <summary>
        /// Block whose text the open input box replaces when the box loses focus.
        /// </summary>
        TextBlock selectedTextBlock;
        /// <summary>
        /// Text Input Insert "TextBox" Element to Input
        /// </summary>
        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // Editing opens only on a release over a block that is already among the selected
            // elements. The first tap selects the block and a later one edits it.
            FrameworkElement fe = (FrameworkElement)sender;


            if (mInputBox != null)
            {
                return;
            }

            if (GetSelectedElements().Count == 0)
            {
                return;
            }

            if (!GetSelectedElements().Contains(fe))
            {
                return;
            }

            if (fe is TextBlock)
            {
                mInputBox = new TextBox();
                mInputBox.PreviewKeyDown += new KeyEventHandler(this.InputBox_PreviewKey);
                this.Children.Add(mInputBox);

                // The box goes where the block shows: items created here keep Left and Top unset
                // and are placed by their transform.
                Point at = fe.TranslatePoint(new Point(0, 0), this);
                mInputBox.SetValue(InkCanvas.LeftProperty, at.X);
                mInputBox.SetValue(InkCanvas.TopProperty, at.Y);

                // The box copies the block's size, alignment, font and text, so editing happens in
                // place over the block.
                mInputBox.Width = fe.Width;
                mInputBox.Height = fe.Height;

                mInputBox.TextWrapping = TextWrapping.Wrap;

                mInputBox.Visibility = Visibility.Visible;

                // A ZIndex of 1000000 keeps the box above every item, whose indices follow the
                // child count.
                Canvas.SetZIndex(mInputBox, 1000000);

                if (fe is TextBlock)
                {
                    mInputBox.HorizontalContentAlignment = ((TextBlock)fe).HorizontalAlignment;
                    mInputBox.VerticalContentAlignment = ((TextBlock)fe).VerticalAlignment;
                    mInputBox.FontFamily = ((TextBlock)fe).FontFamily;
                    mInputBox.FontSize = ((TextBlock)fe).FontSize;
                    mInputBox.Text = ((TextBlock)fe).Text;
                }

                mInputBox.Focus();
                mInputBox.MouseLeftButtonDown += new MouseButtonEventHandler(mInputBox_MouseLeftButtonDown);
                mInputBox.LostFocus += new RoutedEventHandler(mInputBox_LostFocus);

                // Remembered so that mInputBox_LostFocus knows which block gets the edited text.
                selectedTextBlock = (TextBlock)fe;

                e.Handled = true;
            }
        }

        /// <summary>
        /// Marking the press handled stops it from bubbling past the box, so clicking inside the
        /// box does not deselect or draw.
        /// </summary>
        private void mInputBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Return inserts a line break at the caret instead of its default action, and the caret
        /// moves past it. For example, a caret at 5 with a two-character line break ends at 7.
        /// </summary>
        private void InputBox_PreviewKey(object sender, KeyEventArgs args)
        {
            if (args.Key == Key.Return)
            {
                int xx = mInputBox.SelectionStart;
                mInputBox.SelectedText = Environment.NewLine;
                mInputBox.SelectionStart = xx + Environment.NewLine.Length;
                mInputBox.SelectionLength = 0;
                args.Handled = true;
            }
        }

        /// <summary>
        /// Commits the edit when the box loses focus. The text is copied to the block, the box is
        /// removed from the board, and the field is cleared so another block can be edited.
        /// </summary>
        private void mInputBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (selectedTextBlock != null)
            {
                selectedTextBlock.Text = mInputBox.Text;
            }

            this.Children.Remove(mInputBox);

            // disable input box
            mInputBox = null;
            e.Handled = true;
        }
        #endregion

        void mPressureTimer_Tick(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Readies items for saving. Document viewers drop their loaded document, and video capture
        /// controls run their own PrepareToSave. Other items are left as they are.
        /// </summary>
        public void PrepareToSave()
        {
            foreach (FrameworkElement fw in this.Children)
            {
                if (fw is DocumentViewer)
                {
                    ((DocumentViewer)fw).Document = null;
                }
                else if (fw is VideoCapureUC)
                {
                    VideoCapureUC vc = (VideoCapureUC)fw;
                    vc.PrepareToSave();
                }
            }
        }
        /// <summary>
        /// Set true by drops and by MakeMediaObject. Nothing in this class clears it.
        /// </summary>
        public bool IsModified { get; set; }

        /// <summary>
        /// Ctrl+Shift+Z redoes and Ctrl+Z undoes. The base key handling runs first, and other keys
        /// pass through unchanged.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                // redo work?
                if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                {
                    if (e.Key == Key.Z)
                    {
                        Redo();
                    }
                }
                else
                {
                    if (e.Key == Key.Z)
                    {
                        Undo();
                    }
                }
            }
        }
        public delegate void ChildAddedHandler(object sender, FrameworkElement item);
        public delegate void ChildRemovedHandler(object sender, FrameworkElement item);
        /// <summary>
        /// Public delegate fields rather than events, so any caller can invoke or overwrite them.
        /// ChildAdded fires after ProcessDragObject or AddDroppedItem adds an item, and
        /// ChildRemoved fires from RemoveSelectedItem.
        /// </summary>
        public ChildAddedHandler ChildAdded;
        public ChildRemovedHandler ChildRemoved;
        public int BoardIndex { get; set; }

        public delegate void ChildSelectedHandler(object sender, bool bSelected);
        /// <summary>
        /// Starts out with OpenDropFiles attached in OnInitialized. OnDrop invokes it with the
        /// dropped file array and the drop point.
        /// </summary>
        public delegateOpenDropFiles m_DelegateOpenDropFiles;

        public delegate void delegateOpenDropFiles(System.Array arr, System.Windows.Point pt);
    }
}
