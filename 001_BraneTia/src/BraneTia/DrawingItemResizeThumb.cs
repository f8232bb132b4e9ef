using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media;

namespace BraneTia
{
    /// <summary>
    /// The corner handle of a DrawingItemAdorner (template part PART_ResizeThumb): dragging it
    /// resizes the adorner's item, its top-left corner staying in place.
    /// </summary>
    public class DrawingItemResizeThumb : Thumb
    {
        private const double MinSize = 10;

        public DrawingItemResizeThumb()
        {
            this.DragDelta += new DragDeltaEventHandler(DrawingItemResizeThumb_DragDelta);
        }

        void DrawingItemResizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            DrawingItemAdorner adorner = this.TemplatedParent as DrawingItemAdorner;
            if (adorner == null)
                return;

            // The change is in the frame's own space, the space the size is measured in.
            double width = Math.Max(MinSize, adorner.Width + e.HorizontalChange);
            double height = Math.Max(MinSize, adorner.Height + e.VerticalChange);

            if (adorner.AdornedItem is StrokeCollection)
            {
                adorner.ScaleSroke(width / adorner.Width, height / adorner.Height);
                adorner.Arrange();
                return;
            }

            // The element turns and scales about its render transform origin, a fraction of its
            // size, so resizing moves that origin and with it the top-left corner. The move the
            // origin's shift d makes on the board, d - transform(d), is taken back.
            Vector d = new Vector((width - adorner.Width) * adorner.RenderTransformOrigin.X,
                (height - adorner.Height) * adorner.RenderTransformOrigin.Y);
            Vector drift = d - adorner.RenderTransform.Value.Transform(d);

            adorner.Width = width;
            adorner.Height = height;
            adorner.Arrange();
            DrawingItemDragThumb.MoveItem(adorner, -drift);
        }
    }
}
