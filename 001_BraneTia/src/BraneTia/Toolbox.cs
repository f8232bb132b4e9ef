using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using BraneTia;

namespace UtilsLib.Framework
{
    /// <summary>
    /// Stencil palette (the main window's ShapeStencils, SymbolStencils and FlowChartStencils).
    /// Its items are the stencils themselves: a click adds a copy to the board through CmdTarget,
    /// a drag carries a copy as a DragObject that the board builds where it is dropped.
    /// </summary>
    public class Toolbox : ItemsControl
    {
        /// <summary>
        /// Same size as a dropped file gets on the board.
        /// </summary>
        static readonly Size DropSize = new Size(200, 200);

        /// <summary>
        /// Set by the main window once it has loaded; a click does nothing before that.
        /// </summary>
        public DrawingWindow CmdTarget { get; set; }

        FrameworkElement pressedItem;
        Point pressPoint;

        public Toolbox()
        {
            this.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));
        }

        // The preview events are used so a stencil that is itself a button still reaches here;
        // none of them is marked handled, so such a button keeps its own mouse capture.
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            this.pressedItem = this.ContainerFromElement(e.OriginalSource as DependencyObject) as FrameworkElement;
            this.pressPoint = e.GetPosition(this);
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (this.pressedItem == null || e.LeftButton != MouseButtonState.Pressed)
                return;

            Vector moved = e.GetPosition(this) - this.pressPoint;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance
                && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;

            DragObject dragObject = new DragObject();
            dragObject.Xaml = XamlWriter.Save(this.pressedItem);
            dragObject.DesiredSize = DropSize;
            // Cleared first: the release that ends the drag is not a click.
            this.pressedItem = null;
            DragDrop.DoDragDrop(this, dragObject, DragDropEffects.Copy);
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            if (this.pressedItem != null && this.CmdTarget != null)
                this.CmdTarget.AddNewItem(XamlWriter.Save(this.pressedItem));
            this.pressedItem = null;
        }
    }
}
