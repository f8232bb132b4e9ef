/*
 * Runs the drawing window's commands, menu items and toolbar buttons against the current layer
 * curDcan, the page board canvas and the static DrawingItemAdorner.SelectedItems list. Each edit
 * command looks at every selected adorner and handles it in one of two ways: ink held as a
 * StrokeCollection, or a FrameworkElement read through its RenderTransform or its type. The edit
 * commands' CanExecute handlers turn them off in desktop mode or when nothing is selected. Pen
 * choices pass through CopyPathProperty and ChangeToPen, so the main pen icon and every layer draw
 * with the same Path. Printing takes three steps in order: render the board into imgPrint, build
 * printVisual after the dialog, then send it from a timer tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows.Ink;
using System.Collections.ObjectModel;
using System.Windows.Resources;
using System.IO;
using System.Windows.Markup;
using ToolbarControlLibrary;

namespace BraneTia
{
    /// <summary>
    /// DrawingWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DrawingWindow : Window
    {

        /// <summary>
        /// Gives a flick on the shade block its coasting behavior. It reuses the gesture's own
        /// release velocities and sets fixed decelerations: 960/1000000.0 = 0.00096 for the drag
        /// and 96*0.1 = 9.6 for the pinch. A larger value stops the motion sooner.
        /// </summary>
        private void shadeBlock_ManipulationInertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
        {
            e.TranslationBehavior = new InertiaTranslationBehavior()
            {
                InitialVelocity = e.InitialVelocities.LinearVelocity,
                DesiredDeceleration = 960/1000000.0
            };
            e.ExpansionBehavior = new InertiaExpansionBehavior()
            {
                InitialVelocity = e.InitialVelocities.ExpansionVelocity,
                DesiredDeceleration = 96*0.1
            };
            e.Handled = true;
        }
        /// <summary>
        /// Offers the popup menu only while at least one item is selected. Unlike the edit commands
        /// below, it does not check desktop mode.
        /// </summary>
        private void cmdRequestPopupMenu_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            bool bEnabled = false;
            if (DrawingItemAdorner.SelectedItems.Count>0)
            {
                bEnabled = true;
            }
            e.CanExecute = bEnabled;
            e.Handled = true;
        }
        private void cmdRequestPopupMenu_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // PlacementMode.Mouse opens the context menu at the pointer rather than next to a
            // fixed element.
            ctxMenuItemEdit.Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse;
            ctxMenuItemEdit.IsOpen = true;
        }

        /// <summary>
        /// This gate is shared by the clone, move, delete and flip commands. Handled is set before
        /// either early return, so the query is marked handled whether the answer is true or false.
        /// Desktop mode is checked first, then an empty selection.
        /// </summary>
        private void cmdbEditCmdClone_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            if (this.IsDesktopMode)
            {
                e.CanExecute = false;
                return;
            }
            if (DrawingItemAdorner.SelectedItems.Count == 0)
            {
                e.CanExecute = false;
                return;
            }
            e.CanExecute = true;
        }
        /// <summary>
        /// Copies every selected item onto the current layer, then selects the copies instead of
        /// the originals. Ink is cloned stroke by stroke. Elements are copied by writing them out
        /// as XAML and parsing that text back into a new element.
        /// </summary>
        private void cmdbEditCmdClone_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            StrokeCollection scSel = new StrokeCollection();
            List<UIElement> uiSel = new List<UIElement>();
            foreach (DrawingItemAdorner adorner in DrawingItemAdorner.SelectedItems)
            {
                if (adorner.AdornedItem is StrokeCollection)
                {
                    // Clone gives an independent StrokeCollection, so reshaping the copy later
                    // leaves the original strokes untouched.
                    StrokeCollection strokes = ((StrokeCollection)adorner.AdornedItem).Clone();
                    this.curDcan.Strokes.Add(strokes);
                    scSel.Add(strokes);
                }
                else
                {
                    FrameworkElement adornedItem = adorner.AdornedItem as FrameworkElement;
                    // The XAML round trip produces a new element that carries the saved property
                    // values, including its Tag.
                    string itemXaml = XamlWriter.Save(adornedItem);
                    // The parsed Tag is a new ItemDesc tied to no element yet. SetTarget binds it
                    // to this copy, and the cast requires every cloned element's Tag to be an
                    // ItemDesc.
                    FrameworkElement newFE = (FrameworkElement)XamlReader.Parse(itemXaml);
                    ((ItemDesc)newFE.Tag).SetTarget(newFE);

                    this.curDcan.Children.Add(newFE);
                    uiSel.Add(newFE);
                }
            }
            // Strokes and elements are selected together in one call, so the copies end up as the
            // only selection on curDcan.
            ReadOnlyCollection<UIElement> roc = new ReadOnlyCollection<UIElement>(uiSel);
            curDcan.Select(scSel, roc);
            // The flag is written only when it is still false, so a board that is already modified
            // does not see the property set again.
            if (canvas.IsModified == false)
            {
                canvas.IsModified = true;
            }
        }

        private void cmdbEditCmdMoveToFront_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            if (this.IsDesktopMode)
            {
                e.CanExecute = false;
                return;
            }

            if (DrawingItemAdorner.SelectedItems.Count == 0)
            {
                e.CanExecute = false;
                return;
            }
            e.CanExecute = true;
        }

        /// <summary>
        /// Only elements are raised; ink entries are skipped. BringToFront runs once per element,
        /// in the order of the selection list.
        /// </summary>
        private void cmdbEditCmdMoveToFront_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            foreach (DrawingItemAdorner adorner in DrawingItemAdorner.SelectedItems)
            {
                if (adorner.AdornedItem is StrokeCollection)
                {
                    continue;
                }
                FrameworkElement adornedItem = adorner.AdornedItem as FrameworkElement;
                
                this.BringToFront(adornedItem);

            }
        }

        private void cmdbEditCmdMoveToBottom_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            if (this.IsDesktopMode)
            {
                e.CanExecute = false;
                return;
            }
            if (DrawingItemAdorner.SelectedItems.Count == 0)
            {
                e.CanExecute = false;
                return;
            }
            e.CanExecute = true;
        }

        /// <summary>
        /// Mirrors the move-to-front command: each selected element goes through SendToBack, and
        /// ink is ignored.
        /// </summary>
        private void cmdbEditCmdMoveToBottom_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            foreach (DrawingItemAdorner adorner in DrawingItemAdorner.SelectedItems)
            {
                if (adorner.AdornedItem is StrokeCollection)
                {
                    continue;
                }
                FrameworkElement adornedItem = adorner.AdornedItem as FrameworkElement;
                this.SendToBack(adornedItem);

            }
        }

        private void cmdbEditCmdMoveForward_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            if (this.IsDesktopMode)
            {
                e.CanExecute = false;
                return;
            }
            if (DrawingItemAdorner.SelectedItems.Count == 0)
            {
                e.CanExecute = false;
                return;
            }
            e.CanExecute = true;
        }

        /// <summary>
        /// The elements are gathered into a list first and only then moved, so the moves do not run
        /// while SelectedItems is being enumerated.
        /// </summary>
        private void cmdbEditCmdMoveForward_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            List<UIElement> items = new List<UIElement>();
            foreach (DrawingItemAdorner adorner in DrawingItemAdorner.SelectedItems)
            {
                if (adorner.AdornedItem is StrokeCollection)
                {
                    continue;
                }
                FrameworkElement adornedItem = adorner.AdornedItem as FrameworkElement;
                items.Add(adornedItem);
            }
            // Each item moves up one step in its board's ZIndex order; an item already on top stays put.
            for (int i = 0; i < items.Count; ++i)
            {
                this.curDcan.MoveZOrderByOneStep(items[i], true);
            }
            // adjustZIndex runs once, after every item has taken its step, not once per item.
            this.adjustZIndex();
        }

        private void cmdbEditCmdMoveBackward_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            if (this.IsDesktopMode)
            {
                e.CanExecute = false;
                return;
            }
            if (DrawingItemAdorner.SelectedItems.Count == 0)
            {
                e.CanExecute = false;
                return;
            }
            e.CanExecute = true;
        }

        /// <summary>
        /// Same shape as the forward command, stepping the other way, with one adjustZIndex pass at
        /// the end.
        /// </summary>
        private void cmdbEditCmdMoveBackward_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            List<UIElement> items = new List<UIElement>();
            foreach (DrawingItemAdorner adorner in DrawingItemAdorner.SelectedItems)
            {
                if (adorner.AdornedItem is StrokeCollection)
                {
                    continue;
                }
                FrameworkElement adornedItem = adorner.AdornedItem as FrameworkElement;
                items.Add(adornedItem);
            }
            for (int i = 0; i < items.Count; ++i)
            {
                // An item at ZIndex 0 is already at the bottom and is left alone.
                this.curDcan.MoveZOrderByOneStep(items[i], false);
            }
            this.adjustZIndex();
        }

        private void cmdbEditCmdDelete_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            if (this.IsDesktopMode)
            {
                e.CanExecute = false;
                return;
            }
            if (DrawingItemAdorner.SelectedItems.Count == 0)
            {
                e.CanExecute = false;
                return;
            }
            e.CanExecute = true;
        }

        /// <summary>
        /// The current layer removes everything it has selected, ink and elements alike.
        /// </summary>
        private void cmdbEditCmdDelete_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            this.curDcan.RemoveSelectedItem();
        }

        private void cmdbEditCmdFlipHorizontally_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            if (this.IsDesktopMode)
            {
                e.CanExecute = false;
                return;
            }
            if (DrawingItemAdorner.SelectedItems.Count == 0)
            {
                e.CanExecute = false;
                return;
            }
            e.CanExecute = true;
        }

        /// <summary>
        /// Mirrors each selected item left to right. Ink is mirrored about the adorner's
        /// RotateCenter. An element's mirror goes into child 3 of its TransformGroup, about the
        /// point where its translate currently lands.
        /// </summary>
        private void cmdbEditCmdFlipHorizontally_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            foreach (DrawingItemAdorner adorner in DrawingItemAdorner.SelectedItems)
            {
                if (adorner.AdornedItem is StrokeCollection)
                {
                    StrokeCollection strokes = adorner.AdornedItem as StrokeCollection;
                    

                    Matrix transform = new Matrix();
                    // ScaleAt(-1, 1, cx, cy) maps x to 2*cx - x and leaves y unchanged. With
                    // RotateCenter.X = 100, a point at x = 130 moves to 70 and one at 100 stays
                    // put.
                    transform.ScaleAt(-1.0, +1.0, adorner.RotateCenter.X,adorner.RotateCenter.Y);


                    // The true argument also transforms the stylus tip shape, so tall or slanted
                    // tips mirror along with the points.
                    strokes.Transform(transform, true);
                }
                else
                {
                    FrameworkElement adornedItem = adorner.AdornedItem as FrameworkElement;
                    // The element must carry a TransformGroup with at least four children: a
                    // TranslateTransform at index 2 and a MatrixTransform at index 3. Any other
                    // layout fails on the casts.
                    TransformGroup tGroup = adornedItem.RenderTransform as TransformGroup;
                    // Matrix is a struct, so m is a copy. Scaling it changes nothing on screen
                    // until the new MatrixTransform is stored back in child 3.
                    Matrix m = (tGroup.Children[3] as MatrixTransform).Matrix;
                    // About the item's centre where the matrix puts it (its translate, child 2), not the board's origin.
                    Point c = m.Transform(new Point(((TranslateTransform)tGroup.Children[2]).X, ((TranslateTransform)tGroup.Children[2]).Y));

                    // Example: m is the identity and the translate is (50, 20), so c = (50, 20)
                    // and x maps to 100 - x. A second flip finds c at (50, 20) again, and the
                    // matrix returns to the identity.
                    m.ScaleAt(-1.0, +1.0, c.X, c.Y);
                    tGroup.Children[3] = new MatrixTransform(m);
                }
            }
            // The board counts a flip as a change even when the only thing flipped is ink.
            if (canvas.IsModified == false)
            {
                canvas.IsModified = true;
            }
        }

        private void cmdbEditCmdFlipVerically_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            if (this.IsDesktopMode)
            {
                e.CanExecute = false;
                return;
            }
            if (DrawingItemAdorner.SelectedItems.Count == 0)
            {
                e.CanExecute = false;
                return;
            }
            e.CanExecute = true;
        }

        /// <summary>
        /// Same steps as the horizontal flip with the scale factors swapped: ScaleAt(1, -1) maps y
        /// to 2*cy - y. With cy = 40, y = 10 becomes 70.
        /// </summary>
        private void cmdbEditCmdFlipVerically_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            foreach (DrawingItemAdorner adorner in DrawingItemAdorner.SelectedItems)
            {
                if (adorner.AdornedItem is StrokeCollection)
                {
                    StrokeCollection strokes = adorner.AdornedItem as StrokeCollection;
                    Matrix transform = new Matrix();
                    transform.ScaleAt(1.0, -1.0, adorner.RotateCenter.X, adorner.RotateCenter.Y);
                    

                    strokes.Transform(transform, true);
                }
                else
                {
                    FrameworkElement adornedItem = adorner.AdornedItem as FrameworkElement;
                    TransformGroup tGroup = adornedItem.RenderTransform as TransformGroup;
                    // Reads a copy of child 3's matrix, exactly as the horizontal flip does. Only
                    // the assignment of a new MatrixTransform below makes the flip show.
                    Matrix m = (tGroup.Children[3] as MatrixTransform).Matrix;
                    Point c = m.Transform(new Point(((TranslateTransform)tGroup.Children[2]).X, ((TranslateTransform)tGroup.Children[2]).Y));

                    // The mirror line runs through the item's translated centre. Flipping twice
                    // therefore brings back the original matrix.
                    m.ScaleAt(1.0, -1.0, c.X, c.Y);
                    tGroup.Children[3] = new MatrixTransform(m);
                }
            }
            if (canvas.IsModified == false)
            {
                canvas.IsModified = true;
            }
        }

        /// <summary>
        /// Selecting the board itself does not depend on any current selection, so only desktop
        /// mode turns this command off.
        /// </summary>
        private void cmdbEditCmdSelectCanvas_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            if (this.IsDesktopMode)
            {
                e.CanExecute = false;
                return;
            }
            e.CanExecute = true;
        }

        /// <summary>
        /// The property grid is handed a proxy that wraps the page board, so its properties become
        /// the ones edited. The item selection and its adorner frames are then cleared, leaving no
        /// item shown as selected alongside the board.
        /// </summary>
        private void cmdbEditCmdSelectCanvas_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            this.propertyGrid1.SelectedObject = new DrawingCanvasItemProxy(this.canvas);
            this.canvas.Select(null, null);
            this.canvas.ClearAdornerLayer();
        }

        /// <summary>
        /// The FTP form is created on first use and reused afterwards. ShowDialog blocks until the
        /// form closes, so the window stays disabled exactly for as long as the form is open.
        /// </summary>
        private void btnFtp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.ftpForm == null)
            {
                this.ftpForm = new iOnFtpForm();
                this.ftpForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            }
            this.IsEnabled = false;
            this.ftpForm.ShowDialog();
            this.IsEnabled = true;
        }

        private void btnLadyBug_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void cmdbAddNewItem_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {

        }

        private void cmdbAddNewItem_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {

        }

        private void cmdbAddNewShape_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {

        }

        private void cmdbAddNewShape_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {

        }

        /// <summary>
        /// Places a new item in the middle of the screen as it sits over the scrolled board.
        /// Example: offsets (300, 200) on a 1920x1080 primary screen give (300 + 960, 200 + 540) =
        /// (1260, 740) in board coordinates. The primary screen size is used here, not the
        /// ScrollViewer's viewport.
        /// </summary>
        public void AddNewItem(string xamlObject)
        {
            // ScrollViewer 내 스크롤된 위치를 고려해서 옮겨야 함
            Point addedPoint = new Point(this.zoomView.HorizontalOffset + SystemParameters.PrimaryScreenWidth / 2,
                                         this.zoomView.VerticalOffset + SystemParameters.PrimaryScreenHeight / 2);
            this.canvas.AddNewItem(xamlObject, addedPoint);
        }

        /// <summary>
        /// The page explorer opens the last document first and is only shown afterwards, so it
        /// appears with that document already loaded.
        /// </summary>
        private void miOpenLastDoc_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.pageExplorer.OpenLastFile();
            this.ShowPageExplorer();
        }

        private void miCut_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void miPaste_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void miPaste2_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void ftbMaximize_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Builds a new array of menu items on every read, one per recent file, with each header
        /// set to the file's path string. An empty list gives an empty array. Items from an earlier
        /// read are not reused.
        /// </summary>
        public MenuItem[] MRUFileList
        {
            get
            {
                MenuItem[] arrMenuItems;
                arrMenuItems = new MenuItem[pageExplorer.MRUFiles.Count];
                for (int i = 0; i<arrMenuItems.Length; i++)
                {
                    arrMenuItems[i] = new MenuItem();
                    arrMenuItems[i].Header = pageExplorer.MRUFiles[i];
                    // Every item shares one click handler, which recovers the file from the item's
                    // header. The header must therefore stay the plain path string.
                    arrMenuItems[i].Click += new RoutedEventHandler(mi_Click);
                }

                return arrMenuItems;
            }
        }

        void mi_Click(object sender, RoutedEventArgs e)
        {
            // The cast assumes the sender is a MenuItem whose Header is the string set in
            // MRUFileList.
            this.pageExplorer.OpenDocuFile((string)((MenuItem)sender).Header);
            ShowPageExplorer();
        }

        /// <summary>
        /// Enabled for any selection. Unlike the edit commands, desktop mode is not checked here.
        /// </summary>
        private void cmdbMaximize_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            bool bEnabled = false;
            if (DrawingItemAdorner.SelectedItems.Count > 0)
            {
                bEnabled = true;
            }
            e.CanExecute = bEnabled;
            e.Handled = true;
        }

        /// <summary>
        /// Toggles every selected element between its normal size and the visible screen area. The
        /// toolbar icon then follows the maximize toggle's own checked state.
        /// </summary>
        private void cmdbMaximize_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            foreach (DrawingItemAdorner adorner in DrawingItemAdorner.SelectedItems)
            {
                // Ink selections are not FrameworkElements, so only elements are maximized.
                if (adorner.AdornedItem is FrameworkElement)
                {
                    // The rectangle is the visible part of the board in board coordinates.
                    // Example: offsets (300, 200) on a 1920x1080 screen give a rect from (300,
                    // 200), 1920 wide and 1080 high.
                    Rect rect = new Rect(
                        this.zoomView.HorizontalOffset,
                        this.zoomView.VerticalOffset,
                        SystemParameters.PrimaryScreenWidth,
                        SystemParameters.PrimaryScreenHeight);
                    // The second argument is true only when the adorner is not yet maximized. A
                    // maximized item goes back to normal and a normal one is maximized.
                    adorner.Maximize(rect, (adorner.IsMaximized ? false : true));
                }
            }
            // The icon follows ftbMaximize.IsChecked, not the adorners. A checked toggle shows the
            // restore-size image and an unchecked one the maximize image.
            if (this.ftbMaximize.IsChecked.Value)
            {
                this.ftbMaximize.Icon = this.FindResource("imgSizeNormal") as ImageSource;
            }
            else
            {
                this.ftbMaximize.Icon = this.FindResource("imgSizeMax") as ImageSource;
            }
        }

        private void miMaximize2_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Runs the command bound to the toolbar button with a null parameter, so the menu item
            // and the button go through the same handler.
            this.cmdbMaximize.Command.Execute(null);
        }


        /// <summary>
        /// Applies the picked color to the selection and makes it the pen color of every layer,
        /// returning first when there is no current layer or no picked color. Selected strokes are
        /// recolored one by one. Text gets a new Foreground brush and shapes a new Stroke brush;
        /// other elements keep their colors.
        /// </summary>
        private void themeColorGallery_SelectedColorChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.curDcan == null)
            {
                return;
            }
            if (this.themeColorGallery.SelectedColor == null)
            {
                return;
            }
            // The selected items are recolored only while the board has an adorner root. The layer
            // pen change below runs either way.
            if (canvas.AdornerRoot != null)
            {
                foreach (DrawingItemAdorner adorner in DrawingItemAdorner.SelectedItems)
                {
                    if (adorner.AdornedItem is StrokeCollection)
                    {
                        StrokeCollection strokes = adorner.AdornedItem as StrokeCollection;
                        foreach (var item in strokes)
                        {
                            item.DrawingAttributes.Color = this.themeColorGallery.SelectedColor.Value;
                        }
                        continue;
                    }
                    FrameworkElement fe = adorner.AdornedItem as FrameworkElement;
                    if (fe is TextBlock)
                    {
                        ((TextBlock)fe).Foreground = new SolidColorBrush(this.themeColorGallery.SelectedColor.Value);
                    }
                    else if (fe is Shape)
                    {
                        ((Shape)fe).Stroke = new SolidColorBrush(this.themeColorGallery.SelectedColor.Value);
                    }

                }
            }
            // Every layer switches to inking with an ellipse tip, a pen cursor and the new color,
            // so picking a color also means drawing with it.
            foreach (var item in this.mDCans)
            {
                item.IsHitTestVisible = true;
                item.EditingMode = InkCanvasEditingMode.Ink;
                item.GetSelectedStrokes().Clear();
                item.Cursor = System.Windows.Input.Cursors.Pen;
                item.DefaultDrawingAttributes.StylusTip = StylusTip.Ellipse;
                item.DefaultDrawingAttributes.Color = this.themeColorGallery.SelectedColor.Value;
            }

            // Leaves desktop mode by unchecking its toggle, and only when it is checked.
            if (this.btnMode.IsChecked.Value)
            {
                this.btnMode.IsChecked = false;
            }
        }

        /// <summary>
        /// Takes the pen size from the picked button's preview: the Width of the Ellipse at child 0
        /// of its Grid content. That size goes to the selection and becomes the pen width and
        /// height of every layer. Example: a 6-wide ellipse gives 6x6 strokes, a FontSize of 6 for
        /// text and a StrokeThickness of 6 for shapes.
        /// </summary>
        private void rbPenSizeShotcut_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The sender must be a RadioButton whose Content is a Grid with an Ellipse first; any
            // other layout fails here.
            Grid g = ((RadioButton)sender).Content as Grid;
            double size = ((Ellipse)g.Children[0]).Width;
            if (canvas.AdornerRoot != null)
            {
                foreach (DrawingItemAdorner adorner in DrawingItemAdorner.SelectedItems)
                {
                    if (adorner.AdornedItem is StrokeCollection)
                    {
                        StrokeCollection strokes = adorner.AdornedItem as StrokeCollection;
                        foreach (var item in strokes)
                        {
                            item.DrawingAttributes.Width = size;
                            item.DrawingAttributes.Height = size;
                        }
                        continue;
                    }
                    FrameworkElement fe = adorner.AdornedItem as FrameworkElement;
                    if (fe is TextBlock)
                    {
                        ((TextBlock)fe).FontSize = size;
                    }
                    else if (fe is Shape)
                    {
                        ((Shape)fe).StrokeThickness = size;
                    }

                }
            }
            // Width and Height are set together, so the pen tip stays round at the chosen size.
            foreach (var item in this.mDCans)
            {
                item.DefaultDrawingAttributes.Width = size;
                item.DefaultDrawingAttributes.Height = size;
            }

            // Unlike the color handler, this one unchecks the desktop toggle every time.
            this.btnMode.IsChecked = false;
        }

        private void buttonFontColor_DropDownOpened(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opening the navigator enters edit mode and lets the current layer take touch
        /// manipulation for panning and pinching. It also loads the two size-freeze boxes from
        /// AppConfig and disables the main toolbar until tbarNavigator_Closed enables it again.
        /// </summary>
        private void tbarNavigator_Opened(object sender, EventArgs e)
        {
            this.tbEditMode.IsChecked = true;
            this.chkNaviObjectEdit.IsChecked = false;
            // zoomView_ManipulationStarting acts only when the event's source is the board, so
            // this flag is what lets finger panning reach it.
            this.curDcan.IsManipulationEnabled = true;

            this.chkNaviHorizFreeze.IsChecked = AppConfig.CanvasHorizSizeFreeze;
            this.chkNaviVertFreeze.IsChecked = AppConfig.CanvasVertSizeFreeze;

            this.chkNaviObjectEdit.IsChecked = false;

            this.tbarMain.IsEnabled = false;
        }

        /// <summary>
        /// Right-button drag scrolls the view by the pointer's travel since the button went down.
        /// Example: a start offset of (100, 50), a start point of (400, 300) and a current point of
        /// (430, 280) scroll to (130, 30). The RightButton test also stops panning if the button-up
        /// was never received.
        /// </summary>
        private void LayoutRoot_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Pressed && this.dragStartPoint != null)
            {
                Point ptNow = e.GetPosition(this);
                this.zoomView.ScrollToHorizontalOffset(this.dragStartOffset.X + (ptNow.X - this.dragStartPoint.Value.X));
                this.zoomView.ScrollToVerticalOffset(this.dragStartOffset.Y + (ptNow.Y - this.dragStartPoint.Value.Y));

            }
        }

        /// <summary>
        /// A null start point marks that no right-drag is in progress.
        /// </summary>
        private void LayoutRoot_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.dragStartPoint = null;
        }

        /// <summary>
        /// The pointer position and the scroll offsets are both saved at press time, so each move
        /// computes an absolute target instead of adding up small steps.
        /// </summary>
        private void LayoutRoot_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.dragStartPoint = e.GetPosition(this);
            dragStartOffset = new Point(this.zoomView.HorizontalOffset, this.zoomView.VerticalOffset);
        }

        /// <summary>
        /// Undoes what opening the navigator did. Unchecking edit mode makes its Unchecked handler
        /// resume drawing, and the current freeze boxes are written back to AppConfig.
        /// </summary>
        private void tbarNavigator_Closed(object sender, EventArgs e)
        {
            this.tbEditMode.IsChecked = false;
            this.tbarMain.IsEnabled = true;
            this.chkNaviObjectEdit.IsChecked = true;



            this.curDcan.IsManipulationEnabled = false;

            AppConfig.CanvasHorizSizeFreeze = this.chkNaviHorizFreeze.IsChecked.Value;
            AppConfig.CanvasVertSizeFreeze = this.chkNaviVertFreeze.IsChecked.Value;
        }

        /// <summary>
        /// Checking object edit turns the board's own manipulation off. The board then no longer
        /// pans or pinches under touch until the box is unchecked.
        /// </summary>
        private void chkNaviObjectEdit_Checked(object sender, RoutedEventArgs e)
        {
            this.curDcan.IsManipulationEnabled = false;
        }

        private void chkNaviObjectEdit_Unchecked(object sender, RoutedEventArgs e)
        {
            this.curDcan.IsManipulationEnabled = true;
        }

        /// <summary>
        /// Each freeze box writes AppConfig as soon as it changes. tbarNavigator_Closed writes the
        /// same values again when the navigator closes.
        /// </summary>
        private void chkNaviHorizFreeze_Checked(object sender, RoutedEventArgs e)
        {
            AppConfig.CanvasHorizSizeFreeze = true;
        }

        private void chkNaviHorizFreeze_Unchecked(object sender, RoutedEventArgs e)
        {
            AppConfig.CanvasHorizSizeFreeze = false;
        }

        private void chkNaviVertFreeze_Checked(object sender, RoutedEventArgs e)
        {
            AppConfig.CanvasVertSizeFreeze = true;
        }

        private void chkNaviVertFreeze_Unchecked(object sender, RoutedEventArgs e)
        {
            AppConfig.CanvasVertSizeFreeze = false;
        }

        private void cmdbDirectEventSet_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // Always available; the Executed handler does its own check.
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Stops all pen or selection input on the board and keeps the old mode so that the unset
        /// command can restore it.
        /// </summary>
        private void cmdbDirectEventSet_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // Returning early when the mode is already None keeps mOldEditingMode from being
            // overwritten with None. Otherwise a later unset would restore None.
            if (this.canvas.EditingMode == InkCanvasEditingMode.None)
            {
                return;
            }
            this.mOldEditingMode = this.canvas.EditingMode;
            // Unchecking edit mode can run ResumeDrawing, which puts the layers back to ink. For
            // that reason the board is set to None only after this step, as the last action.
            this.tbEditMode.IsChecked = false;
            this.canvas.ClearAdornerLayer();
            this.canvas.EditingMode = InkCanvasEditingMode.None;
        }

        private void cmdbDirectEventUnset_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void cmdbDirectEventUnset_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // Restores whatever mode the last set command saved. If set never ran, mOldEditingMode
            // keeps its initial value.
            this.canvas.EditingMode = this.mOldEditingMode;
        }

        /// <summary>
        /// Each export first saves the current page by calling the save button's handler with null
        /// arguments, so the page explorer exports the latest content. That handler must therefore
        /// not rely on its sender or event arguments.
        /// </summary>
        private void miExportToVirtualPrinter_Click(object sender, RoutedEventArgs e)
        {
            this.btnSavePage_Click(null, null);
            this.pageExplorer.PrintPages();
        }

        private void miExportToXps_Click(object sender, RoutedEventArgs e)
        {
            this.btnSavePage_Click(null, null);
            this.pageExplorer.ExportToXps();
        }

        private void miExportToJpg_Click(object sender, RoutedEventArgs e)
        {
            this.btnSavePage_Click(null, null);
            this.pageExplorer.ExportToJpeg();
        }

        private void miExportToPng_Click(object sender, RoutedEventArgs e)
        {
            this.btnSavePage_Click(null, null);
            this.pageExplorer.ExportToPng();
        }

        private void miExportToGif_Click(object sender, RoutedEventArgs e)
        {
            this.btnSavePage_Click(null, null);
            this.pageExplorer.ExportToGif();
        }

        private void miExportToBmp_Click(object sender, RoutedEventArgs e)
        {
            this.btnSavePage_Click(null, null);
            this.pageExplorer.ExportToBmp();
        }

        private void miExportToTiff_Click(object sender, RoutedEventArgs e)
        {
            this.btnSavePage_Click(null, null);
            this.pageExplorer.ExportToTiff();
        }

        /// <summary>
        /// PDF follows the same save-then-export order as the other formats.
        /// </summary>
        private void miExportToPdf_Click(object sender, RoutedEventArgs e)
        {
            this.btnSavePage_Click(null, null);
            this.pageExplorer.ExportToPdf();
        }


        /// <summary>
        /// Makes c the gallery's selected color and paints the main pen icon's Path, child 1 of
        /// btnSelectPen's LargeIcon Grid, with a new brush of that color.
        /// </summary>
        public void ChangeToolbarPenColorIconTo(System.Windows.Media.Color c)
        {
            themeColorGallery.SelectedColor = c;
            System.Windows.Shapes.Path p = (System.Windows.Shapes.Path)((Grid)this.btnSelectPen.LargeIcon).Children[1];
            p.Stroke = new SolidColorBrush(c);
        }

        /// <summary>
        /// Saves a JPEG snapshot of an element into the page document's data folder, adds it as an
        /// image item at the mouse position on the current layer, and returns its path. The folder
        /// is created first if it is missing.
        /// </summary>
        public string CaptureVideoToImage(FrameworkElement target)
        {
            string savePath = AppConfig.DataRootPath + "\\" + pageExplorer.PageDocuFileSubFolder;
            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }
            DateTime now = System.DateTime.Now;
            // The name joins the date and time parts without zero padding, then adds the total
            // milliseconds of the day read from a second clock call.
            string uniqueIdentifierUsingDateTime = savePath + "\\icon_" +
                                                    string.Format(@"{0}{1}{2}_{3}{4}{5}_{6}",
                                                    now.Year, now.Month, now.Day,
                                                    now.Hour, now.Minute, now.Second, now.Millisecond)
                                                    + "_"
                                                    + System.DateTime.Now.TimeOfDay.TotalMilliseconds.ToString() + ".jpg";

            double actualWidth = target.ActualWidth;
            double actualHeight = target.ActualHeight;
            double dpiX = 1;
            double dpiY = 1;
            // Both factors are 1, so the bitmap is the element's actual size truncated to whole
            // pixels: 640.7 x 480.2 gives 640 x 480.
            double scale = (dpiX > dpiY) ? dpiY : dpiX;
            RenderTargetBitmap renderTargetBitmap =
              new RenderTargetBitmap((int)(actualWidth * scale),
                                     (int)(actualHeight * scale),
                                     0,0, System.Windows.Media.PixelFormats.Pbgra32);
            renderTargetBitmap.Render(target);
            JpegBitmapEncoder jpeg = new JpegBitmapEncoder();
            jpeg.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
            // The stream is closed before AddDroppedItem runs, so the file is completely written
            // when the image item loads it.
            Stream str = File.Create(uniqueIdentifierUsingDateTime);
            jpeg.Save(str);
            str.Close();
            str.Dispose();
            this.curDcan.AddDroppedItem(uniqueIdentifierUsingDateTime, "image", Mouse.GetPosition(this.curDcan));
            return uniqueIdentifierUsingDateTime;
        }

        /// <summary>
        /// Available only when there is a current layer and the first selected item is a video
        /// capture control; any later selections are not looked at. This handler does not set
        /// Handled.
        /// </summary>
        private void cmdbVideoCapture_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            if (curDcan == null)
            {
                e.CanExecute = false;
                return;
            }
            if (DrawingItemAdorner.SelectedItems.Count == 0)
            {
                e.CanExecute = false;
                return;
            }
            DrawingItemAdorner adorner = DrawingItemAdorner.SelectedItems[0] as DrawingItemAdorner;
            e.CanExecute = (adorner.AdornedItem is VideoCapureUC) ? true : false;
        }

        /// <summary>
        /// Grabs the capture layer of the first selected video control into an image item through
        /// CaptureVideoToImage. The type is checked again before the cast.
        /// </summary>
        private void cmdbVideoCapture_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            DrawingItemAdorner adorner = DrawingItemAdorner.SelectedItems[0] as DrawingItemAdorner;
            if (adorner.AdornedItem is VideoCapureUC)
            {
                VideoCapureUC vc = adorner.AdornedItem as VideoCapureUC;
                this.CaptureVideoToImage(vc.VideoLayer.VideoCaptureLayer);
            }
        }

        #region Edit mode and pens
        private void tbEditMode_Checked(object sender, RoutedEventArgs e)
        {
            // Edit mode: every layer selects instead of drawing, and the layers bar shows the
            // layers and items to show or hide. Code checks the toggle too (an image added, the
            // navigator opened), so the mode is set here and not only by the toggle's Click.
            this.onChangeToSelectMode(sender, e);
            this.popupLayers.IsOpen = true;
        }

        private void tbEditMode_Unchecked(object sender, RoutedEventArgs e)
        {
            // Callers uncheck the toggle to go back to drawing (an item placed, the navigator
            // closed, a pen key of the tablet).
            this.popupLayers.IsOpen = false;
            this.ResumeDrawing();
        }

        /// <summary>
        /// Every layer back to ink with the last chosen brush, keeping the pen's color and size;
        /// ChangeToPen also leaves desktop mode, so the desktop toggle is released.
        /// </summary>
        private void ResumeDrawing()
        {
            if (this.curDcan == null)
                return;
            DrawingAttributes da = this.curDcan.DefaultDrawingAttributes;
            // The width and height come from the current layer's defaults, so a 4x4 pen stays 4x4
            // when drawing resumes.
            this.ChangeToPen(this.prevBrushType, Colors.Transparent, da.Width, da.Height);
            this.btnMode.IsChecked = false;
        }

        /// <summary>
        /// The main pen icon's Path (child 1 of btnSelectPen's LargeIcon Grid): it shows the current
        /// pen.
        /// </summary>
        private System.Windows.Shapes.Path MainPenIconPath
        {
            // The icon's LargeIcon must be a Grid with a Path at index 1.
            // ChangeToolbarPenColorIconTo reads the same child.
            get { return (System.Windows.Shapes.Path)((Grid)this.btnSelectPen.LargeIcon).Children[1]; }
        }

        private void btnSelectPen_Click(object sender, RoutedEventArgs e)
        {
            // The pen tool: from edit mode, an eraser or the desktop back to drawing with the
            // current pen; the toggle opens or closes the pen palette to pick another.
            this.tbEditMode.IsChecked = false;
            this.ResumeDrawing();
            // A null IsChecked counts as unchecked, so the palette closes.
            this.tbarPens.IsOpen = (this.btnSelectPen.IsChecked == true);
        }

        private void btnSpecialPen_Click(object sender, RoutedEventArgs e)
        {
            // The special pen draws with the whole look of the current pen icon, its dash pattern
            // and line caps too (set in the pen style box), which the other brushes leave out. A
            // copy of the Path is taken: the strokes keep their Path, so later pen changes must
            // not restyle them.
            System.Windows.Shapes.Path pen = new System.Windows.Shapes.Path();
            this.CopyPathProperty(pen, this.MainPenIconPath);
            this.tbEditMode.IsChecked = false;
            this.ChangeToPen(MyBrushTypes.CustomPathBrush, pen);
        }

        /// <summary>
        /// What onChangePen_Click does for the plain pens, for a pen button of another brush: the
        /// button's Path styles the main pen icon and becomes the pen of every layer; an open pen
        /// style box is retargeted to it, otherwise the pen palette closes.
        /// </summary>
        private void ChangeToPenButton(Fluent.Button btn, MyBrushTypes brushType)
        {
            // The pressed button's LargeIcon must hold its Path at child 1 of a Grid, like the
            // main icon. Its Stroke must be a SolidColorBrush, or the color read below fails.
            System.Windows.Shapes.Path btnSelPath = (System.Windows.Shapes.Path)((Grid)btn.LargeIcon).Children[1];
            this.CopyPathProperty(this.MainPenIconPath, btnSelPath);

            this.tbEditMode.IsChecked = false;
            this.ChangeToPen(brushType, btnSelPath);
            // The color picker is moved to the new pen's color, so its shown color matches the
            // pen.
            this.colorPicker.Color = ((SolidColorBrush)btnSelPath.Stroke).Color;

            if (this.popupConfigPen.IsOpen)
            {
                this.penTypeConfig.TargetPath = btnSelPath;
                this.penTypeConfig.TargetButton = btn;
            }
            else
            {
                this.tbarPens.IsOpen = false;
            }
        }

        private void onChangeToPressureBrush(object sender, RoutedEventArgs e)
        {
            // The sender must be the pen button itself, because ChangeToPenButton reads its icon.
            this.ChangeToPenButton((Fluent.Button)sender, MyBrushTypes.PressureBrush);
        }

        private void onChangeCrayonPen_Click(object sender, RoutedEventArgs e)
        {
            // The crayon's tip is three times taller than wide (DrawingCanvas.RefPenPath).
            this.ChangeToPenButton((Fluent.Button)sender, MyBrushTypes.CrayonBrush);
        }

        private void inkcanvasLineWidths_Click(object sender, RoutedEventArgs e)
        {
            // Each width button's Tag is its width. SetObjectsWidth makes it the pen's width and
            // the width of the selected strokes, shapes and text, and moves the width slider.
            this.SetObjectsWidth(double.Parse(((Button)sender).Tag.ToString(), System.Globalization.CultureInfo.InvariantCulture));
            this.tbarPenWidths.IsOpen = false;
        }
        #endregion

        #region Undo, pages and the toolbar's expanders
        private void btnUndo_Click(object sender, RoutedEventArgs e)
        {
            // The current layer's CommandStack, as Ctrl+Z does.
            if (this.curDcan != null)
                this.curDcan.Undo();
        }

        private void btnRedo_Click(object sender, RoutedEventArgs e)
        {
            // Redo is skipped when there is no current layer, just as undo is.
            if (this.curDcan != null)
                this.curDcan.Redo();
        }

        private void btnPrevPage_Click(object sender, RoutedEventArgs e)
        {
            if (!this.pageExplorer.CanGoPrevPage())
                return;
            // pageExplorer_PageChanged keeps the board in its page before it loads the other one.
            this.pageExplorer.GoPrevPage(this.CurSli);
        }

        private void btnNextPage_Click(object sender, RoutedEventArgs e)
        {
            if (!this.pageExplorer.CanGoNextPage())
                return;
            // Like the previous-page button, the move is skipped when no next page exists, and the
            // current slide is passed along.
            this.pageExplorer.GoNextPage(this.CurSli);
        }

        private void btnZoomBar_Click(object sender, RoutedEventArgs e)
        {
            // The navigator: zoom, growing the board, touch panning (see tbarNavigator_Opened).
            this.tbarNavigator.IsOpen = true;
        }

        private void btnExpandNext0_Click(object sender, RoutedEventArgs e)
        {
            // Kept for the next start (DiagramDesigner_Loaded). The toggle's Checked and Unchecked
            // triggers of the view run OnExpander0Checked_BeginStoryboard and its Unchecked pair.
            AppConfig.Expander0_IsExpanded = (this.btnExpandNext0.IsChecked == true);
        }

        private void btnExpandNext1_Click(object sender, RoutedEventArgs e)
        {
            // Same as the first expander: the toggle's state is saved in AppConfig for the next
            // start.
            AppConfig.Expander1_IsExpanded = (this.btnExpandNext1.IsChecked == true);
        }
        #endregion

        #region Property panel
        private void btnPropertPopup_Click(object sender, RoutedEventArgs e)
        {
            // The panel is shown by setting its Visibility, as the items' "property" command
            // does (item_ControlCmd); sbPropShow/sbPropHide would hold Visibility against that.
            this.popupPropertes.Visibility = (this.btnPropertPopup.IsChecked == true) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// IsChecked set from code does not raise Click, so the toggle is simply brought back in
        /// line with the hidden panel without running btnPropertPopup_Click.
        /// </summary>
        private void btnPropClose_Click(object sender, RoutedEventArgs e)
        {
            this.popupPropertes.Visibility = Visibility.Collapsed;
            this.btnPropertPopup.IsChecked = false;
        }

        /// <summary>
        /// Moves the panel by the drag's change since the last event. Example: a left of 100 and a
        /// change of 15 give 115. Left and Top must already be set on the panel, since an unset
        /// value reads as NaN and NaN plus any change stays NaN.
        /// </summary>
        private void propThumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // The panel lies on LayoutRoot, a Canvas.
            Canvas.SetLeft(this.popupPropertes, Canvas.GetLeft(this.popupPropertes) + e.HorizontalChange);
            Canvas.SetTop(this.popupPropertes, Canvas.GetTop(this.popupPropertes) + e.VerticalChange);
        }
        #endregion

        #region Movie player
        private void btnPlayWmv_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            // The filter offers common movie types first and all files second. Cancelling the
            // dialog returns before any window is created.
            dlg.Filter = "Movie Files (*.wmv;*.avi;*.mpg;*.mov)|*.wmv;*.avi;*.mpg;*.mov|All Files (*.*)|*.*";
            if (dlg.ShowDialog() != true)
                return;

            // One player window is reused while it is open. It is owned by the board so that it
            // stays above a topmost board.
            if (this.mMediaPlayerWindow == null)
            {
                this.mMediaPlayerWindow = new MediaPlayWindow();
                this.mMediaPlayerWindow.Owner = this;
                this.mMediaPlayerWindow.Closed += new EventHandler(mMediaPlayerWindow_Closed);
            }
            // Show comes before MediaPlay, so a reused window is brought up before it switches to
            // the new file.
            this.mMediaPlayerWindow.Show();
            this.mMediaPlayerWindow.MediaPlay(dlg.FileName);
        }

        void mMediaPlayerWindow_Closed(object sender, EventArgs e)
        {
            // A closed window cannot be shown again; the next movie gets a new one.
            this.mMediaPlayerWindow = null;
        }
        #endregion

        #region Printing the page
        private void btnPrintPage_Click(object sender, RoutedEventArgs e)
        {
            // Selection frames are not part of the page.
            foreach (UIElement ui in this.canvas.Children)
            {
                if (ui is ISelectable)
                    ((ISelectable)ui).IsSelected = false;
            }

            // The page's picture at the board's own size on white, as the page panel draws it.
            this.imgPrint.Source = PageExplorerWindow.RenderBoard(this.canvas);
            this.popupPrint.IsOpen = true;
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // One dialog is kept, so the chosen printer and its settings stay for the next page.
            if (this.pdlg == null)
                this.pdlg = new System.Windows.Controls.PrintDialog();
            if (this.pdlg.ShowDialog() != true)
                return;

            // The picture fitted into the printable area of the paper, keeping its proportions.
            this.capabilities = this.pdlg.PrintQueue.GetPrintCapabilities(this.pdlg.PrintTicket);
            System.Printing.PageImageableArea area = this.capabilities.PageImageableArea;
            BitmapSource picture = (BitmapSource)this.imgPrint.Source;
            // The picture is scaled by the smaller of the two ratios, so it fits both ways.
            // Example: a 700x1000 printable area and a 1400x800 picture give min(0.5, 1.25) = 0.5,
            // drawn 700x400 at the area's origin.
            double scale = Math.Min(area.ExtentWidth / picture.Width, area.ExtentHeight / picture.Height);
            this.printVisual = new DrawingVisual();
            using (DrawingContext dc = this.printVisual.RenderOpen())
            {
                // The image is drawn at the printable area's origin, so the paper's margins are
                // kept.
                dc.DrawImage(picture, new Rect(area.OriginWidth, area.OriginHeight, picture.Width * scale, picture.Height * scale));
            }

            // The job is sent a moment later, once the popup is gone from the screen.
            this.popupPrint.IsOpen = false;
            this.printTimer.Interval = TimeSpan.FromMilliseconds(200);
            // The handler is added on each print and removed in the tick, so repeated prints never
            // leave more than one handler attached.
            this.printTimer.Tick += new EventHandler(printTimer_Tick);
            this.printTimer.Start();
        }

        void printTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first, together with removing the handler, makes each timer start print
            // exactly once.
            this.printTimer.Stop();
            this.printTimer.Tick -= new EventHandler(printTimer_Tick);

            // Prints the visual built in btnPrint_Click, then drops the preview image.
            this.pdlg.PrintVisual(this.printVisual, "EduPen7 page");
            this.imgPrint.Source = null;
        }

        private void btnPrintCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without printing also drops the preview, so the next print starts from a
            // fresh picture.
            this.popupPrint.IsOpen = false;
            this.imgPrint.Source = null;
        }
        #endregion

        #region Floating toolbar
        private void floatMoveThumb_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The floating toolbar opens at this place next time (DiagramDesigner_Loaded).
            if (this.RegistryMainToolBarIsFloating)
                this.RegistryMainToolBarPosition = new Point(Canvas.GetLeft(this.tbarMain), Canvas.GetTop(this.tbarMain));
        }

        private void floatMoveThumb_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking the grip docks a floating toolbar, or floats a docked one at its
            // kept place, with the toolbar return button on the side away from it.
            if (this.RegistryMainToolBarIsFloating)
            {
                this.tbtnFloatingBar_Unchecked(sender, e);
                return;
            }
            this.tbtnFloatingBar_Checked(sender, e);
            Point pos = this.RegistryMainToolBarPosition;
            Canvas.SetLeft(this.tbarMain, pos.X);
            Canvas.SetTop(this.tbarMain, pos.Y);
            // The return button goes on the side away from the toolbar. Example: on a 1920-wide
            // screen, pos.X = 300 is below 960, so the button docks right.
            this.locatePositionAt(pos.X < SystemParameters.PrimaryScreenWidth / 2 ? Dock.Right : Dock.Left);
        }

        private void btnPositionAt_Click(object sender, RoutedEventArgs e)
        {
            // The button waits at the screen edge away from the floating toolbar (locatePositionAt);
            // the toolbar moves to that edge and the button to the other one. A docked toolbar
            // spans its edge and stays.
            if (!this.RegistryMainToolBarIsFloating)
                return;
            // Example: on a 1920-wide screen, a button at left 1800 gives toRight = true. A
            // 120-wide toolbar then moves to x = 1800 and the button to the left edge.
            bool toRight = Canvas.GetLeft(this.popupPositionAt) > SystemParameters.PrimaryScreenWidth / 2;
            double x = toRight ? SystemParameters.PrimaryScreenWidth - this.tbarMain.ActualWidth : 0;
            Canvas.SetLeft(this.tbarMain, x);
            // The new place is saved at once, so a later double-click on the grip floats the
            // toolbar there.
            this.RegistryMainToolBarPosition = new Point(x, Canvas.GetTop(this.tbarMain));
            this.locatePositionAt(toRight ? Dock.Left : Dock.Right);
        }
        #endregion

        #region Touch pan and zoom of the board
        private void zoomView_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            // Only the board itself pans and zooms here (its manipulation is on while the
            // navigator is open); items on it are left to the board.
            if (!(e.Source is DrawingCanvas))
                return;
            // Taking zoomView as the container makes the deltas come in view coordinates, which is
            // what the scroll offsets use. Translate and Scale are the only modes, so rotation is
            // never reported.
            e.ManipulationContainer = this.zoomView;
            e.Mode = ManipulationModes.Translate | ManipulationModes.Scale;
            e.Handled = true;
        }

        private void zoomView_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            if (!(e.Source is DrawingCanvas))
                return;
            ManipulationDelta delta = e.DeltaManipulation;

            // The board follows the fingers: dragging right shows more of its left side.
            this.zoomView.ScrollToHorizontalOffset(this.zoomView.HorizontalOffset - delta.Translation.X);
            this.zoomView.ScrollToVerticalOffset(this.zoomView.VerticalOffset - delta.Translation.Y);

            // A pinch scales the zoom as the navigator's buttons do (MyAnimation);
            // zoomView_ScrollChanged keeps the middle of the view in place.
            ScaleTransform scale = MyAnimation.ScaleOf(this.canvas);
            // Scale factors multiply: a zoom of 1.2 and a pinch step of 1.1 give 1.32. X and Y
            // follow their own factors.
            scale.ScaleX *= delta.Scale.X;
            scale.ScaleY *= delta.Scale.Y;
            e.Handled = true;
        }

        private void btnResetZoom_Click(object sender, RoutedEventArgs e)
        {
            // Back to the board's own size; an unfinished zoom step animates the old transform.
            this.canvas.LayoutTransform = new ScaleTransform(1, 1);
        }

        private void btnZoomPopupClose_Click(object sender, RoutedEventArgs e)
        {
            // tbarNavigator_Closed puts the toolbar and the edit mode back.
            this.tbarNavigator.IsOpen = false;
        }
        #endregion

        #region Pen palette and pen style box
        private void btnFgColorStayOpen_Click(object sender, RoutedEventArgs e)
        {
            // Pins the pen palette open, or lets a click outside it close it again.
            this.tbarFgColor.StaysOpen = !this.tbarFgColor.StaysOpen;
        }

        private void btnConfigPen_Click(object sender, RoutedEventArgs e)
        {
            // The box edits the Path the layers draw with (the main icon's before a pen is
            // picked); picking a pen while it is open retargets it (onChangePen_Click).
            if (this.btnConfigPen.IsChecked == true)
                this.penTypeConfig.TargetPath = this.curDcan.RefPenPath ?? this.MainPenIconPath;
            this.popupConfigPen.IsOpen = (this.btnConfigPen.IsChecked == true);
        }

        private void btnConfigPenClose_Click(object sender, RoutedEventArgs e)
        {
            this.popupConfigPen.IsOpen = false;
        }

        private void popupConfigPen_Closed(object sender, EventArgs e)
        {
            // The edited pen takes effect: the main icon shows it, and the layers take it again
            // (RefPenPath copies its width and color into the pen).
            System.Windows.Shapes.Path pen = this.penTypeConfig.TargetPath;
            this.CopyPathProperty(this.MainPenIconPath, pen);
            this.ChangeToPen(this.prevBrushType, pen);
            // Unchecking from code does not raise Click, so the toggle is just brought back in
            // line. Closing through the close button also passes through here.
            this.btnConfigPen.IsChecked = false;
        }
        #endregion

        #region Board background
        private void btnCanvasBgGreen_Click(object sender, RoutedEventArgs e)
        {
            // Each color button only passes its color; SetBoardBackground does the rest.
            this.SetBoardBackground(Colors.DarkGreen);
        }

        private void btnCanvasBgWhite_Click(object sender, RoutedEventArgs e)
        {
            this.SetBoardBackground(Colors.White);
        }

        private void btnCanvasBgBlack_Click(object sender, RoutedEventArgs e)
        {
            this.SetBoardBackground(Colors.Black);
        }

        private void btnCanvasBgTransparent_Click(object sender, RoutedEventArgs e)
        {
            // The board's own transparent color (InitMyboard): an alpha of 2 keeps it hit-testable,
            // so the pen still draws over the desktop.
            this.SetBoardBackground(Color.FromArgb(2, 255, 255, 255));
        }

        /// <summary>
        /// A plain color for the page's board, shown on the toolbar's board button too.
        /// </summary>
        private void SetBoardBackground(Color c)
        {
            // The board and the toolbar's ellipse each get their own new brush, so the two are
            // never painted by one shared brush.
            this.canvas.Background = new SolidColorBrush(c);
            this.ellipseBoardBg.Fill = new SolidColorBrush(c);
            this.popupBoardBgBrush.IsOpen = false;

            // Changing the background counts as a change to the page, and the flag is written only
            // while it is still false.
            if (!this.canvas.IsModified)
                this.canvas.IsModified = true;
        }
        #endregion

        #region Layers bar
        private void SubBoardThumb_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The layer buttons (wpSubBoards, NewLayerBtn_Click) open and close from the layers
            // bar's grip.
            this.popupSubBoards.IsOpen = !this.popupSubBoards.IsOpen;
        }
        #endregion
    }

}
