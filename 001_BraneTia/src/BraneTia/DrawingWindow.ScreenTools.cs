using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;  // for WndProc
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Ink;


namespace BraneTia
{
    /// <summary>
    /// DrawingWindow.xaml 的互動邏輯
    /// </summary>
    public partial class DrawingWindow : Window
    {
        #region WndProc
        /// <summary>
        /// Window message hook for this window. Returning zero for every message; handled is set
        /// only for tablet messages with wParam 1 or 2 and for wkbdMsg, so other messages reach
        /// default processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == tabletMsg)
            {
                Console.WriteLine("#0 {0:%x},{1:%x}", wParam, lParam);
                if ((int)wParam == 2)
                {
                    // lParam is cast through int to uint so that codes with the top bit set
                    // compare equal to the unsigned hex case labels below.
                    switch ((uint)(int)lParam)
                    {
                        case 1:
                            ChangeToolbarPenColorIconTo(Colors.Blue);
                            tbEditMode.IsChecked = false;
                            break;
                        case 4:
                            ChangeToolbarPenColorIconTo(Colors.Red);
                            tbEditMode.IsChecked = false;
                            break;
                    }
                    handled = true;
                }
                if ((int)wParam == 1)
                {
                    // Each button has two codes, its bit cleared either in the upper or in the
                    // lower 16 bits; both forms lead to the same action.
                    switch ((uint)(int)lParam)
                    {
                        case 0xFFF7FFFF: // Forward End
                        case 0xFFFFFFF7:
                            pageExplorer.SaveAndAddNewPageAndGo(CurSli, canvas);
                            break;
                        case 0xFFEFFFFF: // REB
                        case 0xFFFFFFEF:
                            miSave_Click(null, null);
                            break;
                        case 0xFFFBFFFF: // Backward End
                        case 0xFFFFFFFB:
                            pageExplorer.GoPrevPage(CurSli);
                            break;
                        case 0xFFDFFFFF:
                        case 0xFFFFFFDF:
                            pageExplorer.GoNextPage(CurSli);
                            break;
                        case 0xFFFDFFFF: // Normal Ink
                        case 0xFFFFFFFD:
                            btnMode.IsChecked = !btnMode.IsChecked;
                            break;
                        case 0xFFFEFFFF:
                        case 0xFFFFFFFE:
                            ChangeToolbarPenColorIconTo(Colors.Black);
                            tbEditMode.IsChecked = false;
                            break;
                        case 0xFF7FFFFF:
                        case 0xFFFFFF7F:
                            ChangeToolbarPenColorIconTo(Colors.Red);
                            tbEditMode.IsChecked = false;
                            break;
                        case 0xF7FFFFFF:
                        case 0xFFFFF7FF:
                            ChangeToolbarPenColorIconTo(Colors.Blue);
                            tbEditMode.IsChecked = false;
                            break;
                        case 0xEFFFFFFF: // Eraser
                        case 0xFFFFEFFF:
                            if (curDcan != null)
                            {
                                int newIndex = 1;
                                // With newIndex at 1 the step term is zero, so the eraser takes
                                // AppConfig.EraserSizeMin as its width and height.
                                newIndex = AppConfig.EraserSizeMin + AppConfig.EraserSizeStep * (newIndex - 1);
                                foreach (DrawingCanvas dcan in mDCans)
                                {
                                    // Editing mode is set to None before the shape changes and
                                    // then to EraseByPoint, so the new eraser shape takes effect
                                    // even when the canvas was already erasing.
                                    dcan.EditingMode = InkCanvasEditingMode.None;
                                    dcan.EraserShape = new EllipseStylusShape(newIndex, newIndex);
                                    dcan.EditingMode = InkCanvasEditingMode.EraseByPoint;
                                }
                            }
                            break;
                        case 0xFBFFFFFF: // ZOOM BOX
                        case 0xFFFFFBFF:
                            btnZoomBox.IsChecked = !btnZoomBox.IsChecked;
                            break;
                        case 0xDFFFFFFF: // Highlight
                        case 0xFFFFDFFF:
                            btnShowHighlight.IsChecked = !btnShowHighlight.IsChecked;
                            break;
                        case 0xFDFFFFFF: // Ctrl-O
                        case 0xFFFFFDFF:
                            btnShowShade_Click(null, null);
                            break;
                        case 0xFEFFFFFF:
                        case 0xFFFFFEFF:
                            btnExitPgm_Click(null, null);
                            break;
                    }
                    handled = true;
                }
            }
            else if (msg == wkbdMsg)
            {
                // Messages from wkbdMsg are consumed without any action.
                handled = true;
            }
            return System.IntPtr.Zero;
        }
        #endregion

        private void zoomView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only extent changes, as from zooming, need re-centring; plain scrolls leave the
            // extent unchanged and pass through.
            if (e.ExtentHeightChange != 0 || e.ExtentWidthChange != 0)
            {
                // The centre of the viewport stays fixed while the content grows or shrinks around
                // it.
                Point renderFocus = new Point(zoomView.ActualWidth / 2, zoomView.ActualHeight / 2);
                double newVerticalPos = e.VerticalOffset + renderFocus.Y;
                double newHorizontalPos = e.HorizontalOffset + renderFocus.X;
                double oldExtentHeight = (e.ExtentHeight - e.ExtentHeightChange);
                double oldExtentWidth = (e.ExtentWidth - e.ExtentWidthChange);

                // Guards against division by zero when there was no extent before the change.
                if (oldExtentHeight > 0)
                {
                    // The centre's fraction of the old extent is mapped onto the new extent. For
                    // example, offset 100 with a focus of 200 in an old height of 1000 gives 0.3;
                    // at a height of 2000 that is 600, so the offset becomes 400.
                    var relativeVerticalPos = newVerticalPos / oldExtentHeight;
                    // Clamped at zero because the centre can fall before the start of the content.
                    // The ScrollViewer limits the upper end.
                    newVerticalPos = Math.Max(((relativeVerticalPos * e.ExtentHeight) - renderFocus.Y), 0);
                    zoomView.ScrollToVerticalOffset(newVerticalPos);
                }

                if (oldExtentWidth > 0)
                {
                    var relativeHorizontalPos = newHorizontalPos / oldExtentWidth;
                    newHorizontalPos = Math.Max(((relativeHorizontalPos * e.ExtentWidth) - renderFocus.X), 0);
                    zoomView.ScrollToHorizontalOffset(newHorizontalPos);
                }
            }
        }

        #region Moving popups
        /// <summary>
        /// Moves a popup by a drag of the thumb it holds. The thumb moves with the popup, so each
        /// DragDelta carries only the travel since the last one.
        /// </summary>
        private static void MovePopupBy(Popup popup, DragDeltaEventArgs e)
        {
            popup.HorizontalOffset += e.HorizontalChange;
            popup.VerticalOffset += e.VerticalChange;
        }

        private void colorPickerThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            MovePopupBy(tbarFgColor, e);
        }

        private void colorBgPickerThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            MovePopupBy(tbarBgColor, e);
        }

        private void thumbPenStyleBox_DragDelta(object sender, DragDeltaEventArgs e)
        {
            MovePopupBy(popupConfigPen, e);
        }

        private void SubBoardThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            MovePopupBy(popupLayers, e);
            // The layer bar opens where it was left: DiagramDesigner_Loaded reads this back.
            RegistrySubBoardBarPosition = new Point(popupLayers.HorizontalOffset, popupLayers.VerticalOffset);
        }

        private void thumbNavigator_DragDelta(object sender, DragDeltaEventArgs e)
        {
            MovePopupBy(tbarNavigator, e);
        }
        #endregion

        #region Screen shade
        /// <summary>
        /// Smallest width and height the shade block is dragged or pinched to: room for a row of
        /// three 16-unit handles.
        /// </summary>
        private const double ShadeMinSize = 48;

        /// <summary>
        /// Shows the shade over the whole window, or takes it away when it is shown (the tablet's
        /// key calls this too, with null arguments).
        /// </summary>
        private void btnShowShade_Click(object sender, RoutedEventArgs e)
        {
            if (shadeCanvas.Visibility == Visibility.Visible)
            {
                shadeExit_Click(sender, e);
                return;
            }
            Canvas.SetLeft(shadeBlock, 0);
            Canvas.SetTop(shadeBlock, 0);
            shadeBlock.Width = LayoutRoot.ActualWidth;
            shadeBlock.Height = LayoutRoot.ActualHeight;
            shadeCanvas.Visibility = Visibility.Visible;
        }

        private void shadeExit_Click(object sender, RoutedEventArgs e)
        {
            shadeCanvas.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Moves the given edges of the shade block, the left and right ones by dx, the top and
        /// bottom ones by dy. Both edges of an axis together move the block; an edge alone stops
        /// where the block would get smaller than ShadeMinSize.
        /// </summary>
        private void MoveShadeEdges(double dx, double dy, bool left, bool top, bool right, bool bottom)
        {
            double x0 = Canvas.GetLeft(shadeBlock), y0 = Canvas.GetTop(shadeBlock);
            double x1 = x0 + shadeBlock.Width, y1 = y0 + shadeBlock.Height;
            if (left)
                x0 = right ? x0 + dx : Math.Min(x0 + dx, x1 - ShadeMinSize);
            if (right)
                x1 = left ? x1 + dx : Math.Max(x1 + dx, x0 + ShadeMinSize);
            if (top)
                y0 = bottom ? y0 + dy : Math.Min(y0 + dy, y1 - ShadeMinSize);
            if (bottom)
                y1 = top ? y1 + dy : Math.Max(y1 + dy, y0 + ShadeMinSize);
            Canvas.SetLeft(shadeBlock, x0);
            Canvas.SetTop(shadeBlock, y0);
            shadeBlock.Width = x1 - x0;
            shadeBlock.Height = y1 - y0;
        }

        private void shadeBlock_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            // The shade is moved and pinched by touch within its canvas, never turned.
            e.ManipulationContainer = shadeCanvas;
            e.Mode = ManipulationModes.Translate | ManipulationModes.Scale;
            e.Handled = true;
        }

        private void shadeBlock_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            Vector move = e.DeltaManipulation.Translation;
            MoveShadeEdges(move.X, move.Y, true, true, true, true);
            // A pinch moves the two edges of each axis apart (or together) by half the growth.
            double growX = shadeBlock.Width * (e.DeltaManipulation.Scale.X - 1) / 2;
            double growY = shadeBlock.Height * (e.DeltaManipulation.Scale.Y - 1) / 2;
            MoveShadeEdges(-growX, -growY, true, true, false, false);
            MoveShadeEdges(growX, growY, false, false, true, true);
            e.Handled = true;
        }

        // Each thumb moves with the edges it drags, so its DragDelta is the travel since the last one.
        private void shadeMover_DragDelta(object sender, DragDeltaEventArgs e)
        {
            MoveShadeEdges(e.HorizontalChange, e.VerticalChange, true, true, true, true);
        }

        /// <summary>
        /// The right-bottom handle (shadeResizerCenterCenter is hooked here too).
        /// </summary>
        private void shadeResizer_DragDelta(object sender, DragDeltaEventArgs e)
        {
            MoveShadeEdges(e.HorizontalChange, e.VerticalChange, false, false, true, true);
        }

        private void shadeResizerLeftTop_DragDelta(object sender, DragDeltaEventArgs e)
        {
            MoveShadeEdges(e.HorizontalChange, e.VerticalChange, true, true, false, false);
        }

        private void shadeResizerCenterTop_DragDelta(object sender, DragDeltaEventArgs e)
        {
            MoveShadeEdges(e.HorizontalChange, e.VerticalChange, false, true, false, false);
        }

        private void shadeResizerRightTop_DragDelta(object sender, DragDeltaEventArgs e)
        {
            MoveShadeEdges(e.HorizontalChange, e.VerticalChange, false, true, true, false);
        }

        private void shadeResizerLeftCenter_DragDelta(object sender, DragDeltaEventArgs e)
        {
            MoveShadeEdges(e.HorizontalChange, e.VerticalChange, true, false, false, false);
        }

        private void shadeResizerLeftBottom_DragDelta(object sender, DragDeltaEventArgs e)
        {
            MoveShadeEdges(e.HorizontalChange, e.VerticalChange, true, false, false, true);
        }

        private void shadeResizerRightCenter_DragDelta(object sender, DragDeltaEventArgs e)
        {
            MoveShadeEdges(e.HorizontalChange, e.VerticalChange, false, false, true, false);
        }

        private void shadeResizerCenterBottom_DragDelta(object sender, DragDeltaEventArgs e)
        {
            MoveShadeEdges(e.HorizontalChange, e.VerticalChange, false, false, false, true);
        }
        #endregion

        #region Spotlight and magnifier
        // The spotlight (highlightCanvas, shown while btnShowHighlight is checked) and the
        // magnifier (zoomingCanvas, shown while btnZoomBox is checked) each have a box, eyeball
        // or zoomingBox, painted by a VisualBrush of the board. Their movers lie over the whole
        // window (the spotlight's darkens it) and stay put: a drag anywhere on them moves the box.

        /// <summary>
        /// Smallest width and height a box is resized to.
        /// </summary>
        private const double LensMinSize = 64;

        /// <summary>
        /// Keeps the box's place and size and the pointer's place in the overlay canvas when a drag
        /// of its mover or resizer starts; DragLens works from the pointer's travel since then.
        /// </summary>
        private void StartLensDrag(Canvas layer, FrameworkElement box)
        {
            origX = Canvas.GetLeft(box);
            origY = Canvas.GetTop(box);
            resizeStartPointWidth = box.ActualWidth;
            resizeStartPointHeight = box.ActualHeight;
            origMousePos = Mouse.GetPosition(layer);
        }

        /// <summary>
        /// Moves the box by the pointer's travel, or with resize grows it from its bottom-right
        /// corner, then aims its brush at the board under it.
        /// </summary>
        private void DragLens(Canvas layer, FrameworkElement box, Thickness lensInset, VisualBrush brush, bool resize)
        {
            Vector travel = Mouse.GetPosition(layer) - origMousePos;
            if (resize)
            {
                box.Width = Math.Max(resizeStartPointWidth + travel.X, LensMinSize);
                box.Height = Math.Max(resizeStartPointHeight + travel.Y, LensMinSize);
            }
            else
            {
                Canvas.SetLeft(box, origX + travel.X);
                Canvas.SetTop(box, origY + travel.Y);
            }
            AimLens(layer, box, lensInset, brush);
        }

        /// <summary>
        /// Points the brush at the part of the board lying under the area it paints (the box less
        /// lensInset), so the box shows what it covers; the magnifier's zoomingBrushScale, set by
        /// sliderZooming, then enlarges that about its centre. The brush draws the board in the
        /// board's own coordinates (without its zoom and scrolling), so the area is taken into them
        /// and stretched back over the box.
        /// </summary>
        private void AimLens(Canvas layer, FrameworkElement box, Thickness lensInset, VisualBrush brush)
        {
            Visual board = brush.Visual;
            if (board == null)
                return;
            double width = double.IsNaN(box.Width) ? box.ActualWidth : box.Width;
            double height = double.IsNaN(box.Height) ? box.ActualHeight : box.Height;
            Rect area = new Rect(Canvas.GetLeft(box) + lensInset.Left, Canvas.GetTop(box) + lensInset.Top,
                Math.Max(width - lensInset.Left - lensInset.Right, 0), Math.Max(height - lensInset.Top - lensInset.Bottom, 0));
            brush.ViewboxUnits = BrushMappingMode.Absolute;
            brush.Viewbox = layer.TransformToVisual(board).TransformBounds(area);
            brush.Stretch = Stretch.Fill;
        }

        private void highlightMover_DragStarted(object sender, DragStartedEventArgs e)
        {
            StartLensDrag(highlightCanvas, eyeball);
        }

        private void highlightMover_DragDelta(object sender, DragDeltaEventArgs e)
        {
            DragLens(highlightCanvas, eyeball, new Thickness(), highlightBrush, false);
        }

        private void highlightResizer_DragStarted(object sender, DragStartedEventArgs e)
        {
            StartLensDrag(highlightCanvas, eyeball);
        }

        private void highlightResizer_DragDelta(object sender, DragDeltaEventArgs e)
        {
            DragLens(highlightCanvas, eyeball, new Thickness(), highlightBrush, true);
        }

        private void btnHighlightExit_Click(object sender, RoutedEventArgs e)
        {
            btnShowHighlight.IsChecked = false;
        }

        /// <summary>
        /// On opening, the magnifier is aimed at the board as it is shown now (the page, the
        /// scrolling or the zoom may have changed since it was last moved).
        /// </summary>
        private void btnZoomBox_Click(object sender, RoutedEventArgs e)
        {
            if (btnZoomBox.IsChecked == true)
                AimLens(zoomingCanvas, zoomingBox, rectangle.Margin, zoomingBrush);
        }

        private void zoomingMover_DragStarted(object sender, DragStartedEventArgs e)
        {
            StartLensDrag(zoomingCanvas, zoomingBox);
        }

        private void zoomingMover_DragDelta(object sender, DragDeltaEventArgs e)
        {
            DragLens(zoomingCanvas, zoomingBox, rectangle.Margin, zoomingBrush, false);
        }

        private void zoomBoxResizer_DragStarted(object sender, DragStartedEventArgs e)
        {
            StartLensDrag(zoomingCanvas, zoomingBox);
        }

        private void zoomBoxResizer_DragDelta(object sender, DragDeltaEventArgs e)
        {
            DragLens(zoomingCanvas, zoomingBox, rectangle.Margin, zoomingBrush, true);
        }

        private void btnZoomingExit_Click(object sender, RoutedEventArgs e)
        {
            btnZoomBox.IsChecked = false;
        }
        #endregion

        #region Screen shake
        /// <summary>
        /// Shakes the board sideways for about 0.4 s, ever smaller, and leaves it where it was.
        /// </summary>
        private void btnShakeScreen_Click(object sender, RoutedEventArgs e)
        {
            TranslateTransform shake = new TranslateTransform();
            gridDesigner.RenderTransform = shake;
            DoubleAnimationUsingKeyFrames swing = new DoubleAnimationUsingKeyFrames() { FillBehavior = FillBehavior.Stop };
            double[] offsets = { -20, 20, -15, 15, -10, 10, -5, 0 };
            for (int i = 0; i < offsets.Length; i++)
                swing.KeyFrames.Add(new LinearDoubleKeyFrame(offsets[i], KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(50 * (i + 1)))));
            shake.BeginAnimation(TranslateTransform.XProperty, swing);
        }
        #endregion
    }
}
