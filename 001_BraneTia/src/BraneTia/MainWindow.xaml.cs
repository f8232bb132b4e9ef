/*
 * Routes commands and toolbar clicks to a drawing board named myboard and to the toolbar's popups.
 * Every CanExecute handler here enables its command unconditionally and marks the query handled,
 * so the matching buttons stay enabled. The three pen commands each put the board's ink canvas
 * into Ink mode. The edit-mode command and the edit-mode toggle button both flip the board between
 * Visible and Hidden. Each toolbar click handler opens one popup by setting its IsOpen flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;

namespace BraneTia
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Instance variable declarations
        private MyBoardWindow myBoardWindow = null;
        #endregion
        public MainWindow()
        {
            InitializeComponent();
        }
        private void captureDesktop_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Setting Handled stops the CanExecute query from routing on to parent elements, so no
            // outer binding gets a say in whether this command is enabled.
            e.CanExecute = true;
            e.Handled = true;
        }

        private void captureDesktop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            
            e.Handled = true;
        }

        private void selectPen1_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void selectPen1_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Ink mode makes pointer input draw strokes on the canvas; the other two pen commands
            // set this same mode, so these handlers do not tell the pens apart.
            myboard.drawingCanvas.EditingMode = InkCanvasEditingMode.Ink;
            e.Handled = true;
        }

        private void selectPen2_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void selectPen2_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            myboard.drawingCanvas.EditingMode = InkCanvasEditingMode.Ink;
            e.Handled = true;
        }

        private void selectPen3_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void selectPen3_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            myboard.drawingCanvas.EditingMode = InkCanvasEditingMode.Ink;
            e.Handled = true;
        }

        private void editingMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void editingMode_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Flips the current state, so a board that is Visible becomes Hidden and vice versa;
            // Hidden still reserves the board's layout space, unlike Collapsed.
            myboard.Visibility = myboard.Visibility == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;

        }

        private void NotifyIcon_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void NotifyIcon_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        private void NotifyIconConfigure_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void NotifyIconExit_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void tbFgColor_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Setting IsOpen to true shows the popup; none of the click handlers in this class set
            // it back to false.
            fgColorPopup.IsOpen = true;
        }

        private void tbBgColor_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            bgColorPopup.IsOpen = true;
        }

        private void btnShapes_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            shapesPopup.IsOpen = true;
        }

        private void btnLineStyles_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            lineStylesPopup.IsOpen = true;
        }

        private void btnLineThickness_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            lineThicknessPopup.IsOpen = true;
        }

        private void btnObjects_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            objectsPopup.IsOpen = true;
        }

        #region Repeated Events
        private void tbEditMode_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Repeats the toggle in editingMode_Executed for a direct button click, so the command
            // path and the click path leave the board in the same state.
            myboard.Visibility = myboard.Visibility == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
        }

        private void CaptureDesktop_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void SelectPen1_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void SelectPen2_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void SelectPen3_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }
        #endregion
    }
}
