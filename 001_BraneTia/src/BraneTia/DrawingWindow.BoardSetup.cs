/*
 * Board setup and event wiring for the drawing window. Designer items report commands, resizes and
 * moves here: the "Rect" row of propertyGrid1 is refreshed for the item it shows, and the board is
 * flagged as modified. On load the window hooks its message procedure, sizes the main canvas to
 * the primary screen, lays out toolbars and popups from saved settings, and opens a document
 * passed on the command line. Switching pages calls CanvasCleanup, then CanvasInitialize, then
 * PrepareCanvasToStart. That order detaches the old board's handlers and shared fields (canvas,
 * curDcan, mainBoard, mDCans, CurSli) before the next board claims them and its media, web,
 * document and layer items are brought back to life.
 */
namespace BraneTia
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Printing;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Annotations;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Xps.Packaging;
    using System.Xml;
    using WpfPropertyGrid;
    using UtilsLib.Framework;
    using System.Linq;

    public partial class DrawingWindow : Window
    {
        #region 기본 Mybooard Event처리 Methods..
        #region DrawingItem event 처리
        /// <summary>
        /// Carries out a text command from a designer item's own controls: "property" shows the
        /// property popup, "toFront" runs the move-forward command (one step, not all the way up),
        /// "toBack" runs move-backward, and "closeItem" deletes the item after confirmation. Any
        /// other text matches no case and only marks the board as modified.
        /// </summary>
        void item_ControlCmd(DesignerItem sender, string cmd, string arg)
        {
            switch (cmd)
            {
                case "property": popupPropertes.Visibility = Visibility.Visible; break;
                case "toFront": bringToForward_Click(null, null); break;
                case "toBack": sendToBackward_Click(null, null); break;
                case "closeItem":
                    // Both strings come from the localization provider, so the confirmation text
                    // follows the current UI language; the item is removed only when the user
                    // presses OK.
                    string msg = (string)global::Localization.LocalizationManager.LocalizationProvider.GetValue("Request.SaveAndPgmExitMsg");
                    string title1 = (string)global::Localization.LocalizationManager.LocalizationProvider.GetValue("Request.Wait");
                    if (MessageBox.Show(msg, title1, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        // A layer (DesignerItem holding a DrawingCanvas) is taken out of mDCans so
                        // it is no longer treated as one of the page's boards.
                        if (sender.Content is DrawingCanvas)
                            this.mDCans.Remove((DrawingCanvas)sender.Content);
                        this.RemoveBoardButton(sender);
                        // The layer's button in wpSubBoards makes a new layer again, and the pens go back to the board.
                        foreach (System.Windows.Controls.Button b in this.wpSubBoards.Children)
                            if (b.Tag == sender.Content) b.Tag = null;
                        // If the closed layer was the current drawing target, drawing falls back
                        // to the main canvas, so later pen, Undo and Redo actions do not land on a
                        // detached board.
                        if (this.curDcan == sender.Content) this.curDcan = this.canvas;
                        sender.Cleanup();
                        canvas.Children.Remove(sender);
                    }
                    break;
            }

            // This runs for every command, including an unknown one or a cancelled close, so each
            // of them leaves the board flagged as modified.
            if (!this.canvas.IsModified)
                this.canvas.IsModified = true;
        }

        /// <summary>
        /// After a resize, refreshes the "Rect" row of the property grid, but only when the grid
        /// shows the resized item. When nothing is selected it returns early, and the modified flag
        /// is then left as it was.
        /// </summary>
        void item_SizedEvent(object sender, double w, double h)
        {
            if (this.propertyGrid1.SelectedObject == null)
                return;

            // Reference : https://stackoverflow.com/questions/3503435/filter-listt-to-retrieve-an-item-whos-property-is-equal-to-specified-value
            PropertyItem rectProperty = this.propertyGrid1.Properties.Where(property => property.DisplayName == "Rect").FirstOrDefault();
            if (rectProperty != null)
            {
                DesignerItem di = (DesignerItem)sender;
                // The cast expects the grid's selected object to be a DesignerItemProxy; any other
                // type throws InvalidCastException.
                DesignerItemProxy sp = (DesignerItemProxy)this.propertyGrid1.SelectedObject;
                // Resizing an item other than the one shown in the grid leaves the grid alone,
                // though the board is still marked as modified below.
                if (di.Equals(sp.component))
                {
                    // The text comes from the proxy's RectBounds, not from w and h, so the grid
                    // shows whatever bounds the proxy reports for its component.
                    rectProperty.SetValue(sp.RectBounds.ToString());
                }
            }

            if (!this.canvas.IsModified)
                this.canvas.IsModified = true;
        }

        /// <summary>
        /// Same refresh as item_SizedEvent, driven by WPF's SizeChanged event, so size changes from
        /// any cause (layout or content, not only a user drag) update the "Rect" row.
        /// </summary>
        void item_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.propertyGrid1.SelectedObject == null)
                return;

            PropertyItem rectProperty = this.propertyGrid1.Properties.Where(property => property.DisplayName == "Rect").FirstOrDefault();
            if (rectProperty != null)
            {
                DesignerItem di = (DesignerItem)sender;
                DesignerItemProxy sp = (DesignerItemProxy)this.propertyGrid1.SelectedObject;
                if (di.Equals(sp.component))
                {
                    rectProperty.SetValue(sp.RectBounds.ToString());
                }
            }

            if (!this.canvas.IsModified)
                this.canvas.IsModified = true;
        }

        /// <summary>
        /// Same refresh while an item is being dragged, so the grid's "Rect" row follows the item
        /// live. The position is read back from the proxy rather than from posx and posy.
        /// </summary>
        void item_Moving(object sender, double posx, double posy)
        {
            if (this.propertyGrid1.SelectedObject == null)
                return;

            PropertyItem rectProperty = this.propertyGrid1.Properties.Where(property => property.DisplayName == "Rect").FirstOrDefault();
            if (rectProperty != null)
            {
                DesignerItem di = (DesignerItem)sender;
                DesignerItemProxy sp = (DesignerItemProxy)this.propertyGrid1.SelectedObject;
                if (di.Equals(sp.component))
                {
                    rectProperty.SetValue(sp.RectBounds.ToString());
                }
            }

            if (!this.canvas.IsModified)
                this.canvas.IsModified = true;
        }

        /// <summary>
        /// Same refresh once a move ends, so the grid settles on the final bounds after the last
        /// Moving update.
        /// </summary>
        void item_Moved(object sender, double posx, double posy)
        {
            if (this.propertyGrid1.SelectedObject == null)
                return;

            PropertyItem rectProperty = this.propertyGrid1.Properties.Where(property => property.DisplayName == "Rect").FirstOrDefault();
            if (rectProperty != null)
            {
                DesignerItem di = (DesignerItem)sender;
                DesignerItemProxy sp = (DesignerItemProxy)this.propertyGrid1.SelectedObject;
                if (di.Equals(sp.component))
                {
                    rectProperty.SetValue(sp.RectBounds.ToString());
                }
            }

            if (!this.canvas.IsModified)
                this.canvas.IsModified = true;
        }

        /// <summary>
        /// Removes the button that stood for the removed child, then marks the board as modified.
        /// </summary>
        void canvas_ChildRemoved(object sender, FrameworkElement item)
        {
            this.RemoveBoardButton(item);

            if (!this.canvas.IsModified)
                this.canvas.IsModified = true;
        }
        #endregion DrawingItem event 처리

        /// <summary>
        /// Window Loaded handler. It runs once the window handle exists, which the message hook
        /// below needs. It also sets up the main board before anything that draws on it, and it
        /// ends by giving the board a page in the explorer unless an opened document already chose
        /// one.
        /// </summary>
        public void DiagramDesigner_Loaded(object sender, RoutedEventArgs args)
        {
            // RegisterWindowMessage returns the same system-wide id for the same string in every
            // process, so messages posted under these names by other programs arrive with the ids
            // stored here.
            wkbdMsg = RegisterWindowMessage("HWWirelessKeyboard");
            tabletMsg = RegisterWindowMessage("WhiteboardKeyMsg2011");
            // The hook is added to the window's HwndSource; DrawingWindow_Unloaded removes the
            // same WndProc again.
            IntPtr hWnd = new WindowInteropHelper(this).Handle;
            HwndSource src = HwndSource.FromHwnd(hWnd);
            src.AddHook(WndProc);

            // Must run before the page explorer opens or adds pages, because it sizes the main
            // canvas and attaches it to zoomView.
            this.InitMyboard();

            Toolbox tools;
            // Each stencil toolbox sends its commands to this window. FindResource throws if a key
            // is missing, and the "as" cast gives null, and then a NullReferenceException on
            // CmdTarget, if a resource is not a Toolbox.
            tools = this.FindResource("ShapeStencils") as Toolbox;
            tools.CmdTarget = this;
            tools = this.FindResource("SymbolStencils") as Toolbox;
            tools.CmdTarget = this;
            tools = this.FindResource("FlowChartStencils") as Toolbox;
            tools.CmdTarget = this;

            // 화면전환 효과용으로 표시할 Shade Block의 위치와 크기 조정하기
            Canvas.SetLeft(this.shadeBlock, 0);
            // The shade block starts at the top-left corner and takes LayoutRoot's Width and
            // Height, so it can cover the whole layout during screen-transition effects.
            Canvas.SetTop(this.shadeBlock, 0);
            shadeBlock.Width = this.LayoutRoot.Width;
            shadeBlock.Height = this.LayoutRoot.Height;
     
            if (pageExplorer.PlacementTarget == null)
                pageExplorer.PlacementTarget = this.LayoutRoot;
            pageExplorer.Placement = System.Windows.Controls.Primitives.PlacementMode.Left;
            // A 1-pixel-wide strip at LayoutRoot's right edge, the full screen height tall. With
            // PlacementMode.Left the explorer opens to the left of that strip, so it hugs the
            // right side. For example, an ActualWidth of 1920 puts the strip at x = 1919.
            pageExplorer.PlacementRectangle = new Rect(this.LayoutRoot.ActualWidth - 1, 0, 1, SystemParameters.PrimaryScreenHeight);
            pageExplorer.IsOpen = true;

            // The two expander toggles take back their last saved state from AppConfig.
            this.btnExpandNext0.IsChecked = AppConfig.Expander0_IsExpanded;
            this.btnExpandNext1.IsChecked = AppConfig.Expander1_IsExpanded;
            
            // Restores the pen and brush palette that Window_Closing saves with
            // SavePenBrushPalette.
            this.LoadPenBrushPalette();

            this.adjustZIndex();
            LoadPensList();

            // The window starts in desktop mode with edit mode unchecked.
            this.CurrentWindowMode = MYBOARD_MODE.DESKTOP;
            this.tbEditMode.IsChecked = false;

            // A docked toolbar gets Width NaN (auto) so it can stretch along the bottom edge. A
            // floating one gets its stored width and is placed at the saved registry position.
            if (this.RegistryMainToolBarIsFloating == false)
            {
                // Window Toolbar를 화면 하단에 도킹시키도록 한다.
                this.tbarMain.Width = double.NaN;
                this.MainToolbarDockTo(Dock.Bottom);
            }
            else
            {
                this.tbarMain.Width = this.floatingWidth;

                Point floatingPos = this.RegistryMainToolBarPosition;
                Canvas.SetLeft(this.tbarMain, floatingPos.X);
                Canvas.SetTop(this.tbarMain, floatingPos.Y);
            }
            // The layers popup reopens at its saved offsets.
            Point popupPosition = this.RegistrySubBoardBarPosition;
            this.popupLayers.HorizontalOffset = popupPosition.X;
            this.popupLayers.VerticalOffset = popupPosition.Y;
            double myScreenWidth = SystemParameters.FullPrimaryScreenWidth;
            double myScreenHeight = SystemParameters.FullPrimaryScreenHeight;

            Dock docking;
            // The position arrow is put on the side opposite the toolbar's saved X. For example,
            // on a 1920-wide screen a toolbar at X = 300 is left of 960, so the arrow docks right.
            if (this.RegistryMainToolBarPosition.X < (SystemParameters.PrimaryScreenWidth / 2))
                docking = Dock.Right;
            else
                docking = Dock.Left;

            this.locatePositionAt(docking);

            this.UseTooltipInfo(AppConfig.UseTooltipInfo);

            // Application에 파라미터가 Document의 전체 경로명일 경우
            if (App.Args.Length > 0)
            {
                pageExplorer.OpenDocuFile(App.Args[0]);
                pageExplorer.IsOpen = true;
            }

            // An opened document already shows its first page (pageExplorer_PageChanged).
            if (this.CurSli == null)
                this.CurSli = pageExplorer.AddNewCanvas(this.canvas);
        }

        /// <summary>
        /// Puts popupPositionAt half way down the screen's left or right edge, showing the arrow
        /// image of that side.
        /// </summary>
        void locatePositionAt(Dock docking)
        {
            // Docked left, the arrow popup sits at x = 0. Docked right, it sits at screen width
            // minus its own width, so its right edge meets the screen edge; for example 1920 − 40
            // = 1880. Only the arrow image for that side is visible.
            if (docking == Dock.Left)
            {
                Canvas.SetLeft(this.popupPositionAt, 0);
                this.imgPositionAtLeft.Visibility = Visibility.Visible;
                this.imgPositionAtRight.Visibility = Visibility.Hidden;
            }
            else
            {
                Canvas.SetLeft(this.popupPositionAt, SystemParameters.PrimaryScreenWidth - this.popupPositionAt.Width);
                this.imgPositionAtLeft.Visibility = Visibility.Hidden;
                this.imgPositionAtRight.Visibility = Visibility.Visible;
            }
            // Centered vertically: for a 1080-high screen and a 60-high popup, top = 540 − 30 =
            // 510.
            Canvas.SetTop(this.popupPositionAt, SystemParameters.PrimaryScreenHeight / 2 - this.popupPositionAt.Height/2);
        }

        /// <summary>
        /// Undoes the Loaded handler's message hook. HwndSource.FromHwnd can return null once the
        /// handle is gone, so the hook is removed only when a source is found. A recording process
        /// still running is killed.
        /// </summary>
        private void DrawingWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            IntPtr hWnd = new WindowInteropHelper(this).Handle;
            HwndSource src = HwndSource.FromHwnd(hWnd);
            if (src != null)
                src.RemoveHook(WndProc);

            if (mRecordProc != null && mRecordProc.HasExited == false)
                mRecordProc.Kill();
        }
        #endregion

        #region Work Methods
        /// <summary>
        /// Sizes zoomView and the main canvas to the primary screen, scrolls to the origin and
        /// clears zoomView so CanvasInitialize can install the canvas. It then selects a black pen.
        /// Any exception is shown in full in a message box and startup goes on.
        /// </summary>
        private void InitMyboard()
        {
            try
            {
                this.zoomView.Width = SystemParameters.PrimaryScreenWidth;
                this.zoomView.Height = SystemParameters.PrimaryScreenHeight;
                this.zoomView.ScrollToHorizontalOffset(0);
                this.zoomView.ScrollToVerticalOffset(0);
                this.zoomView.Content = null;

                this.canvas.Width = SystemParameters.PrimaryScreenWidth;
                this.canvas.Height = SystemParameters.PrimaryScreenHeight;
                this.canvas.HorizontalAlignment = HorizontalAlignment.Center;
                this.canvas.VerticalAlignment = VerticalAlignment.Center;

                CanvasInitialize(this.canvas, null);

                // The board starts with a black pen brush; the meaning of the two numeric
                // arguments is up to ChangeToPen.
                ChangeToPen(MyBrushTypes.PenBrush, Colors.Black, 1, 1);

                // An alpha of 2 out of 255 makes the white background almost invisible while
                // keeping a real painted brush on the canvas.
                Color brval = default(Color);
                brval.A = 2;
                brval.R = 255;
                brval.G = 255;
                brval.B = 255;
                this.canvas.Background = new SolidColorBrush(brval);
            }
            catch(Exception exp)
            {
                MessageBox.Show(exp.ToString());
            }
        }

        /// <summary>
        /// Makes the given DrawingCanvas the active page board. It puts the board in zoomView,
        /// subscribes this window to its events, points the shared fields and visual brushes at it,
        /// and ties it to the page's list item. Handlers are added with +=, so a board initialized
        /// twice without CanvasCleanup in between would raise each handler twice.
        /// </summary>
        public void CanvasInitialize(DrawingCanvas can, ScheduleListItem sli)
        {
            this.zoomView.Content = can;
            this.zoomView.ScrollToHorizontalOffset(0);
            this.zoomView.ScrollToVerticalOffset(0);

            can.ChildAdded += new DrawingCanvas.ChildAddedHandler(canvas_ChildAdded);
            can.ChildRemoved += new DrawingCanvas.ChildRemovedHandler(canvas_ChildRemoved);
            can.SelectionChanged += new EventHandler(canvas_SelectionChanged);
            can.SelectionMoved += new EventHandler(canvas_SelectionMoved);
            can.SelectionResized += new EventHandler(canvas_SelectionResized);
            can.SelectionResizing += new InkCanvasSelectionEditingEventHandler(canvas_SelectionResizing);
            can.SelectionMoving += new InkCanvasSelectionEditingEventHandler(canvas_SelectionMoving);
            can.ActiveEditingModeChanged += new RoutedEventHandler(can_ActiveEditingModeChanged);

            can.Clip = null;
            can.ClipToBounds = false;
            // When the navigator toolbar is open the board starts in Select mode with manipulation
            // on. tbEditMode is set false and then true because setting IsChecked to a value it
            // already has raises no Checked event; the toggle makes sure its handler runs.
            if (tbarNavigator.IsOpen == true)
            {
                can.EditingMode = InkCanvasEditingMode.Select;
                can.IsManipulationEnabled = true;
                this.tbEditMode.IsChecked = false;
                this.tbEditMode.IsChecked = true;
            }
            // From here on canvas, curDcan and mainBoard all name this board, and mDCans holds it
            // as a drawing target.
            can.Focusable = true;
            this.canvas = can;
            this.curDcan = can;
            this.mainBoard = can;
            this.mDCans.Add(can);

            // Both visual brushes now paint this board's live picture.
            this.highlightBrush.Visual = can;
            this.zoomingBrush.Visual = can;

            // With the explorer's visual-brush option on, the page thumbnail drops its static
            // image and shows the board live through SetBrush. With it off, the brush is cleared.
            this.CurSli = sli;
            if (this.CurSli != null)
            {
                if (pageExplorer.btnUseVisualBrush.IsChecked.Value)
                {
                    if (this.CurSli.imgIcon != null)
                        this.CurSli.imgIcon.Source = null;
                    this.CurSli.SetBrush(can);
                }
                else
                    this.CurSli.SetBrush(null);
            }

            // The children are copied into an array first, because removing items from a
            // UIElementCollection while enumerating it would throw InvalidOperationException. Only
            // the ToggleButtons are removed; other children stay.
            UIElement[] elements = new UIElement[this.wpSubBoardCtrl.Children.Count];
            this.wpSubBoardCtrl.Children.CopyTo(elements, 0);
            foreach (UIElement item in elements)
            {
                if (item is System.Windows.Controls.Primitives.ToggleButton)
                    this.wpSubBoardCtrl.Children.Remove(item);
            }

            // 가운데 정렬
            can.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            can.VerticalAlignment = System.Windows.VerticalAlignment.Center;

            // Forces a new measure, arrange and render so the board shows at once with its
            // centered alignment.
            can.InvalidateArrange();
            can.InvalidateMeasure();
            can.InvalidateVisual();
        }

        void can_ActiveEditingModeChanged(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Reverses CanvasInitialize for a board that is being left. It clears the page link, the
        /// sub-board toggle buttons, the shared board fields and the layer list, empties zoomView
        /// and unsubscribes the handlers. Removing with new delegate instances works because
        /// delegates compare equal when their target and method match.
        /// </summary>
        public void CanvasCleanup(DrawingCanvas can)
        {
            if (this.CurSli != null)
            {
                this.CurSli.SetBrush(null);
            }
            this.CurSli = null;

            // Sub Board Button Group에 대해서 Background Thread가 구동되지 않도록 한다.
            UIElement[] elements = new UIElement[this.wpSubBoardCtrl.Children.Count];
            this.wpSubBoardCtrl.Children.CopyTo(elements, 0);
            foreach (UIElement item in elements)
            {
                if (item is System.Windows.Controls.Primitives.ToggleButton)
                    this.wpSubBoardCtrl.Children.Remove(item);
            }

            // After this, curDcan is null until the next CanvasInitialize; code such as the Ctrl+Z
            // handling checks for null before using it.
            this.mainBoard = null; // MainBoardDrawing Canvas를 초기화 한다.
            this.curDcan = null;
            // The whole list is cleared, layers included; PrepareCanvasToStart adds the next
            // page's layers back.
            this.mDCans.Clear();
            // The layer buttons let go of this page's layers; PrepareCanvasToStart ties them to the next page's.
            foreach (System.Windows.Controls.Button b in this.wpSubBoards.Children)
                b.Tag = null;

            this.zoomView.Content = null;

            can.ChildAdded -= new DrawingCanvas.ChildAddedHandler(canvas_ChildAdded);
            can.ChildRemoved -= new DrawingCanvas.ChildRemovedHandler(canvas_ChildRemoved);
            can.SelectionChanged -= new EventHandler(canvas_SelectionChanged);
            can.SelectionMoved -= new EventHandler(canvas_SelectionMoved);
            can.SelectionResized -= new EventHandler(canvas_SelectionResized);
            can.SelectionResizing -= new InkCanvasSelectionEditingEventHandler(canvas_SelectionResizing);
            can.SelectionMoving -= new InkCanvasSelectionEditingEventHandler(canvas_SelectionMoving);
            can.ActiveEditingModeChanged -= new RoutedEventHandler(can_ActiveEditingModeChanged);
        }
        /// <summary>
        /// Cleans up whatever board is currently held in canvas.
        /// </summary>
        public void CanvasCleanup()
        {
            this.CanvasCleanup(canvas);
        }
        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
        }

        /// <summary>
        /// Passes the import to the page explorer and returns its result.
        /// </summary>
        public bool ImportDocFile(string doc)
        {
            return pageExplorer.ImportDocFile(doc);
        }

        /// <summary>
        /// Picks the property-grid proxy class for a designer item from its content type. LABEL and
        /// TEXTBOX share ControlProxy, and any type not listed gives null.
        /// </summary>
        DesignerItemProxy GetItemProxy(DesignerItem di)
        {
            switch (di.ContentType)
            {
                case DesignerItem.CONTENT_TYPE.LABEL: return new ControlProxy(di);
                case DesignerItem.CONTENT_TYPE.TEXTBOX: return new ControlProxy(di);
                case DesignerItem.CONTENT_TYPE.TEXTBLOCK: return new TextBlockProxy(di);
                case DesignerItem.CONTENT_TYPE.SHAPE: return new ShapePathProxy(di);
                case DesignerItem.CONTENT_TYPE.MOVIE: return new MediaProxy(di);
                case DesignerItem.CONTENT_TYPE.IMAGE: return new ImageProxy(di);
                case DesignerItem.CONTENT_TYPE.WEB: return new WebBrowserProxy(di);
                case DesignerItem.CONTENT_TYPE.FLASH: return new FlashProxy(di);
                case DesignerItem.CONTENT_TYPE.PPT: return new PptProxy(di);
                case DesignerItem.CONTENT_TYPE.XAML: return new XamlProxy(di);
            }
            return null;
        }

        /// <summary>
        /// Same mapping for a plain FrameworkElement described by an ItemDesc; a null description
        /// or an unlisted type gives null.
        /// </summary>
        public static DrawingItemProxy GetItemProxy(FrameworkElement di, ItemDesc idesc)
        {
            if (idesc == null) return null;
            switch (idesc.ContentType)
            {
                case ItemDesc.CONTENT_TYPE.LABEL: return new ControlItemProxy(di);
                case ItemDesc.CONTENT_TYPE.TEXTBOX: return new ControlItemProxy(di);
                case ItemDesc.CONTENT_TYPE.TEXTBLOCK: return new TextBlockItemProxy(di);
                case ItemDesc.CONTENT_TYPE.SHAPE: return new ShapePathItemProxy(di);
                case ItemDesc.CONTENT_TYPE.MOVIE: return new MediaItemProxy(di);
                case ItemDesc.CONTENT_TYPE.IMAGE: return new ImageItemProxy(di);
                case ItemDesc.CONTENT_TYPE.WEB: return new WebBrowserItemProxy(di);
                case ItemDesc.CONTENT_TYPE.FLASH: return new FlashItemProxy(di);
                case ItemDesc.CONTENT_TYPE.PPT: return new PptItemProxy(di);
                case ItemDesc.CONTENT_TYPE.XAML: return new XamlItemProxy(di);
            }
            return null;
        }

        void Window1_ImageSlideSelChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        public void designerItem_MediaAttached(DesignerItem di)
        {
        }

        void canvas_ChildSelected(object sender, bool bSelected)
        {
        }

        /// <summary>
        /// Copies the current board's default pen settings into the UI controls; curDcan must not
        /// be null. Alpha is scaled from a 0–255 byte to 0–1, so A = 128 becomes about 0.502.
        /// </summary>
        private void InitUIFromDrawingAttributes()
        {
            this.colorPicker.Color = this.curDcan.DefaultDrawingAttributes.Color;
            this.colorPicker.Alpha = this.curDcan.DefaultDrawingAttributes.Color.A / 255.0;
            this.sliderStrokeWidth.Value = this.curDcan.DefaultDrawingAttributes.Width;
            this.cbSplineStrokes.IsChecked = this.curDcan.DefaultDrawingAttributes.FitToCurve;
        }

        /// <summary>
        /// Writes the main canvas as XAML to "test.xaml" in the current working directory,
        /// replacing any existing file of that name.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            using (StreamWriter textWriter = new StreamWriter("test.xaml"))
                XamlWriter.Save(this.canvas, textWriter);
        }

        private void OnSelChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void OnValueChanged(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Moves the element up in the current board's z-order by calling UpdateZOrder with true;
        /// SendToBack below passes false.
        /// </summary>
        public void BringToFront(UIElement element)
        {
            this.curDcan.UpdateZOrder(element, true);
        }

        public void SendToBack(UIElement element)
        {
            this.curDcan.UpdateZOrder(element, false);
        }

        #region DesignerItem Handling Events
        /// <summary>
        /// Each of these click handlers runs the command bound to a toolbar command button, with a
        /// null parameter, so menu items and buttons share one code path.
        /// </summary>
        private void bringToFront_Click(object sender, RoutedEventArgs e)
        {
            this.cmdbEditCmdMoveToFront.Command.Execute(null);
        }

        private void sendToBottom_Click(object sender, RoutedEventArgs e)
        {
            this.cmdbEditCmdMoveToBottom.Command.Execute(null);
        }

        private void bringToForward_Click(object sender, RoutedEventArgs e)
        {
            this.cmdbEditCmdMoveForward.Command.Execute(null);
        }

        private void sendToBackward_Click(object sender, RoutedEventArgs e)
        {
            this.cmdbEditCmdMoveBackward.Command.Execute(null);
        }

        /// <summary>
        /// Gives the selected elements of the main canvas ZIndex values by their order in the
        /// selection. Layers (DrawingCanvas) get 1000 + BoardIndex, which keeps them above ordinary
        /// items. For example, [shape, layer with BoardIndex 1, image] becomes 0, 1001, 2, since
        /// Depth also counts layers. Unselected elements keep their ZIndex; an empty selection
        /// changes nothing except the modified flag.
        /// </summary>
        void adjustZIndex()
        {
            // zindex must be reset
            ReadOnlyCollection<UIElement> selelements = canvas.GetSelectedElements();

            int Depth = 0; // Z 인덱스

            foreach (UIElement element in selelements)
            {
                if (element is DrawingCanvas)
                {
                    Panel.SetZIndex(element, 1000 + ((DrawingCanvas)element).BoardIndex);
                }
                else
                {
                    Panel.SetZIndex(element, Depth);
                }
                Depth++;
            }
            if (!this.canvas.IsModified)
                this.canvas.IsModified = true;
        }

        private void removeItem_Click(object sender, RoutedEventArgs e)
        {
            this.cmdbEditCmdDelete.Command.Execute(null);
        }

        /// <summary>
        /// Runs the horizontal-flip command; mirrorUpDown below runs the vertical one.
        /// </summary>
        public void mirrorLeftRight(object sender, EventArgs args)
        {
            this.cmdbEditCmdFlipHorizontally.Command.Execute(null);
        }

        public void mirrorUpDown(object sender, EventArgs args)
        {
            this.cmdbEditCmdFlipVertically.Command.Execute(null);
        }

        public void setRoundClip(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Only marks the board as modified.
        /// </summary>
        public void setRectClip(object sender, EventArgs args)
        {
            if (!this.canvas.IsModified)
                this.canvas.IsModified = true;
        }

        private void copyCurrentItem(object sender, RoutedEventArgs e)
        {
            this.cmdbEditCmdClone.Command.Execute(null);
        }
        #endregion DesignerItem Handling Events

        public void SetDesign(string source, Size scrSize)
        {

        }

        private void canvas_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public void SetIcon(Image img)
        {
            this.mTargetIcon = img;
        }

        /// <summary>
        /// Switches the window to the page held by sli, after cleaning up the current board. A page
        /// with no saved XAML gets a new empty board with the old background, and it skips
        /// PrepareCanvasToStart because there are no children to prepare. Otherwise the board is
        /// rebuilt from XAML, installed, then prepared.
        /// </summary>
        private void CopyDesign(ScheduleListItem sli)
        {
            this.CanvasCleanup(this.canvas);

            if (sli.XamlCanvas == null)
            {
                DrawingCanvas can = new DrawingCanvas();                
                can.Background = this.canvas.Background;
                CanvasInitialize(can, sli);
                return;
            }

            DrawingCanvas newDC = PageExplorerWindow.LoadBoard(sli.XamlCanvas);

            CanvasInitialize(newDC, sli);
            this.PrepareCanvasToStart(newDC);
        }

        /// <summary>
        /// Restores the runtime state of each child that the saved XAML does not carry, using the
        /// ItemDesc in the element's Tag. It then creates an item button for every child and
        /// finally resets z-order. The foreach casts each child to FrameworkElement, so any other
        /// child type would throw InvalidCastException.
        /// </summary>
        private void PrepareCanvasToStart(DrawingCanvas can)
        {
            foreach (FrameworkElement element in can.Children)
            {
                if (element is Image)
                {
                }
                else if (element is MediaElement)
                {
                    // A media item reloads its source from ContentData and starts playing at once
                    // under manual control. new Uri throws UriFormatException for a relative or
                    // empty path.
                    MediaElement me = (MediaElement)element;
                    ItemDesc idesc = (ItemDesc)element.Tag;
                    if (idesc != null)
                    {
                        me.Source = new Uri(idesc.ContentData);
                        me.LoadedBehavior = MediaState.Manual;
                        me.Play();
                    }
                }
                else if (element is WebBrowser)
                {
                    // A web browser gets its address back only when it has a description.
                    if (element.Tag != null)
                        ((WebBrowser)element).Source = new Uri(((ItemDesc)element.Tag).ContentData);
                }
                else if (element is System.Windows.Controls.Frame)
                {
                    // For a Frame, only file addresses are checked: an existing file is loaded,
                    // and a missing one leaves the frame empty. Addresses that are not files are
                    // not assigned here.
                    ItemDesc idesc = (ItemDesc)element.Tag;
                    if (idesc != null && idesc.ContentData != null) // a web item whose address was cancelled has none
                    {
                        Uri uri = new Uri(idesc.ContentData);
                        if (uri.IsFile == true)
                        {
                            FileInfo fi = new FileInfo(idesc.ContentData);
                            if (fi.Exists == true)
                            {
                                ((System.Windows.Controls.Frame)element).Source = uri;
                            }
                            else
                            {
                                ((System.Windows.Controls.Frame)element).Source = null;// 경로가 잘못 되었을 경우
                            }
                        }
                    }
                }
                else if (element is DocumentViewer)
                {
                    DocumentViewer curPpt = (DocumentViewer)element;
                    ItemDesc idesc = (ItemDesc)element.Tag;
                    // The XPS file is opened read-only and its fixed document sequence is shown.
                    // Nothing happens when the description, path or file is missing.
                    if (idesc != null && !String.IsNullOrEmpty(idesc.ContentData) && File.Exists(idesc.ContentData) == true)
                    {
                        XpsDocument doc = new XpsDocument(idesc.ContentData, System.IO.FileAccess.Read);
                        curPpt.Document = doc.GetFixedDocumentSequence();
                    }
                }
                else if (element is DesignerItem && ((DesignerItem)element).Content is DrawingCanvas) // a layer in its frame (CreateNewLayer)
                {
                    // A layer frame gets its command handler back, so its close command works
                    // again. The layer rejoins mDCans, reports selection changes, and is bound to
                    // its button. Unboxing requires layer.Tag to hold an int, and an index past
                    // wpSubBoards' count throws ArgumentOutOfRangeException.
                    DrawingCanvas layer = (DrawingCanvas)((DesignerItem)element).Content;
                    ((DesignerItem)element).ControlCmd = item_ControlCmd;
                    mDCans.Add(layer);
                    layer.SelectionChanged += new EventHandler(canvas_SelectionChanged);
                    // The layer's Tag is its button's place in wpSubBoards (NewLayerBtn_Click); BoardIndex is 1 for every layer.
                    System.Windows.Controls.Button btn = this.wpSubBoards.Children[(int)layer.Tag] as System.Windows.Controls.Button;
                    btn.Tag = layer;
                }

                // Every child gets a button, including images and types with no branch above.
                CreateItemButton(element);
            }  

            this.adjustZIndex();
        }


        #region etc.. Event Handled Methods
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.SavePenBrushPalette(); // LoadPenBrushPalette reads it back at the next start
        }

        /// <summary>
        /// One-shot close step. The timer is stopped and dropped before anything else so it cannot
        /// tick again. A running recording process is killed and the explorer saves. A failure is
        /// reported in a message box, but the window still closes and the application shuts down.
        /// </summary>
        private void prepareToCloseTimer_Tick(object sender, EventArgs e)
        {
            // Stop
            this.prepareToCloseTimer.Stop();
            this.prepareToCloseTimer = null;

            try
            {
                if (this.mRecordProc != null && this.mRecordProc.HasExited == false)
                    this.mRecordProc.Kill();

                this.pageExplorer.SaveToFile();
            }
            catch (Exception)
            {
                MessageBox.Show("Failed to save current environment status.");
            }

            this.Close();
            App.Current.Shutdown();
        }
        
        /// <summary>
        /// Only a plain Ctrl press matches, because Modifiers must equal Control exactly;
        /// Ctrl+Shift+Z does nothing here. Ctrl+R redoes without marking the key handled. Ctrl+T
        /// switches the main canvas, not curDcan, to the text brush.
        /// </summary>
        private void Window_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                if (e.Key == Key.Z)
                {
                    if (this.curDcan != null)
                        this.curDcan.Undo();
                    // The board's own Ctrl+Z would undo a second time.
                    e.Handled = true;
                }
                else if (e.Key == Key.R)
                {
                    if (this.curDcan != null)
                        this.curDcan.Redo();
                }
                else if (e.Key == Key.T)
                {
                    this.canvas.BrushType = MyBrushTypes.TextBrush;
                }
            }
        }

        private void miSelBgCanvas_Click(object sender, RoutedEventArgs e)
        {
            this.cmdbEditCmdSelectCanvas.Command.Execute(null);
        }

        #endregion

        bool IsDemoVersion
        {
            get;
            set;
        }
        bool CheckUsbLock()
        {
            IsDemoVersion = true;
            bool isValid = true;

            return isValid;
        }

        /// <summary>
        /// Starts the named zoom-in storyboard on the main canvas through MyAnimation;
        /// onZoomOutClick does the same with "SlideZoomOut".
        /// </summary>
        private void onZoomInClick(object sender, RoutedEventArgs e)
        {
            MyAnimation slider = new MyAnimation(null, this.canvas, 1000);
            slider.StartAnimation("SlideZoomIn");
        }

        private void onZoomOutClick(object sender, RoutedEventArgs e)
        {
            MyAnimation slider = new MyAnimation(null, this.canvas, 1000);
            slider.StartAnimation("SlideZoomOut");
        }

        bool TabExpanded
        {
            get;
            set;
        }

        /// <summary>
        /// Toggles the slide-out menu. The button label shows the direction of the next click:
        /// "&gt;" after hiding, "&lt;" after showing. The flag flips before the storyboard begins,
        /// and a missing resource gives a null storyboard.
        /// </summary>
        private void onMouseClick(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button tabButton = (System.Windows.Controls.Button)sender;

            Storyboard sbMenu;
            if (TabExpanded == true)
            {
                sbMenu = this.FindResource("sbMenuHide1") as Storyboard;
                tabButton.Content = ">";
            }
            else
            {
                sbMenu = this.FindResource("sbMenuShow") as Storyboard;
                tabButton.Content = "<";
            }

            this.TabExpanded = !this.TabExpanded;
            sbMenu.Begin();
        }

        private bool IsPropTabExpanded
        {
            get;
            set;
        }

        /// <summary>
        /// Same toggle for the property tab, using the "sbPropShow" and "sbPropHide" storyboards.
        /// </summary>
        private void onPropTabMouseClick(object sender, RoutedEventArgs e)
        {
            Storyboard sbProp;
            if (this.IsPropTabExpanded == true)
            {
                sbProp = this.FindResource("sbPropHide") as Storyboard;
            }
            else
            {
                sbProp = this.FindResource("sbPropShow") as Storyboard;
            }

            this.IsPropTabExpanded = !this.IsPropTabExpanded;
            sbProp.Begin();
        }

        #region Zoom In/Out with mouse-down state
        private void zoomBtn_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Press-and-hold zoom. It zooms in once right away around the viewport's center in scroll
        /// coordinates: with HorizontalOffset 200 and ViewportWidth 800, x = 200 + 400 = 600. It
        /// then repeats every 200 ms until rndZoomInMouseUp.
        /// </summary>
        private void rndZoomInMouseDown(object sender, MouseButtonEventArgs e)
        {
            // if A button is pressed beyond 200ms, 
            Point p = new Point(this.zoomView.HorizontalOffset + this.zoomView.ViewportWidth / 2.0, this.zoomView.VerticalOffset + this.zoomView.ViewportHeight / 2.0);
            // Capturing the mouse makes the button still receive MouseUp when the pointer is
            // released outside it, which is what stops the repeat.
            MyAnimation slider = new MyAnimation(null, this.canvas, 1000, p);
            slider.StartAnimation("SlideZoomIn");
            ((FrameworkElement)sender).CaptureMouse();

            repeatTimer = new System.Windows.Threading.DispatcherTimer();
            repeatTimer.Interval = TimeSpan.FromMilliseconds(200);
            repeatTimer.Tick += new EventHandler(repeatZoomInTimer);
            repeatTimer.Start();
        }
        /// <summary>
        /// Each tick recomputes the center, so repeated zooms follow any scrolling between ticks.
        /// </summary>
        private void repeatZoomInTimer(object sender, EventArgs args)
        {
            Point p = new Point(this.zoomView.HorizontalOffset + this.zoomView.ViewportWidth / 2.0, this.zoomView.VerticalOffset + this.zoomView.ViewportHeight / 2.0);
            MyAnimation slider = new MyAnimation(null, this.canvas, 1000, p);
            slider.StartAnimation("SlideZoomIn");
        }
        private void curAnimation_ZoomInCompleted(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Zoom-out counterpart of repeatZoomInTimer, using the same viewport-center point.
        /// </summary>
        private void repeatZoomOutTimer(object sender, EventArgs args)
        {
            Point p = new Point(this.zoomView.HorizontalOffset + this.zoomView.ViewportWidth / 2.0, this.zoomView.VerticalOffset + this.zoomView.ViewportHeight / 2.0);
            MyAnimation slider = new MyAnimation(null, this.canvas, 1000, p);
            slider.StartAnimation("SlideZoomOut");
        }
        /// <summary>
        /// Ends the press-and-hold zoom. With no running timer it does nothing. Otherwise it
        /// releases capture, unhooks and stops the timer, and clears it so the next press starts a
        /// new one.
        /// </summary>
        private void rndZoomInMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (this.repeatTimer == null)
                return;
            ((FrameworkElement)sender).ReleaseMouseCapture();
            this.repeatTimer.Tick -= new EventHandler(repeatZoomInTimer);
            this.repeatTimer.Stop();
            this.repeatTimer = null;
        }
        #endregion
        #endregion
    }
}
