using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;  // for WndProc
using System.Windows.Media;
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
                            pageExplorer.SaveToFile();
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
    }
}
