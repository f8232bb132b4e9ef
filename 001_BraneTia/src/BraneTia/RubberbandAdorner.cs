using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace BraneTia
{
    /// <summary>
    /// Selection rectangle of a DesignerCanvas. It is added when the mouse is dragged from an
    /// empty part of the canvas, takes the mouse, selects the DesignerItems lying wholly inside
    /// the rectangle and removes itself when the button is released.
    /// </summary>
    public class RubberbandAdorner : Adorner
    {
        private Point? startPoint;
        private Point? endPoint;
        private Pen rubberbandPen;
        private DesignerCanvas designerCanvas;

        public RubberbandAdorner(DesignerCanvas designerCanvas, Point? dragStartPoint)
            : base(designerCanvas)
        {
            this.designerCanvas = designerCanvas;
            this.startPoint = dragStartPoint;
            rubberbandPen = new Pen(Brushes.LightSlateGray, 1);
            rubberbandPen.DashStyle = new DashStyle(new double[] { 2 }, 1);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (!IsMouseCaptured)
                    CaptureMouse();
                endPoint = e.GetPosition(this);
                UpdateSelection();
                InvalidateVisual();
            }
            else if (IsMouseCaptured)
                ReleaseMouseCapture();
            e.Handled = true;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            if (IsMouseCaptured)
                ReleaseMouseCapture();
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(designerCanvas);
            if (adornerLayer != null)
                adornerLayer.Remove(this);
            e.Handled = true;
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            // The transparent fill over the whole canvas lets the adorner receive the mouse.
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
            if (startPoint.HasValue && endPoint.HasValue)
                dc.DrawRectangle(Brushes.Transparent, rubberbandPen, new Rect(startPoint.Value, endPoint.Value));
        }

        /// <summary>
        /// An item counts as inside when its rotated bounds are, and each change is reported to
        /// the canvas's ChildSelected listeners.
        /// </summary>
        private void UpdateSelection()
        {
            Rect rubberBand = new Rect(startPoint.Value, endPoint.Value);
            foreach (UIElement child in designerCanvas.Children)
            {
                DesignerItem item = child as DesignerItem;
                if (item == null)
                    continue;
                Rect itemBounds = item.TransformToAncestor(designerCanvas).TransformBounds(new Rect(item.RenderSize));
                bool inside = rubberBand.Contains(itemBounds);
                if (inside == item.IsSelected)
                    continue;
                item.IsSelected = inside;
                if (inside)
                    designerCanvas.SelectedItems.Add(item);
                else
                    designerCanvas.SelectedItems.Remove(item);
                designerCanvas.DesignerItem_ItemSelected(item, inside);
            }
        }
    }
}
