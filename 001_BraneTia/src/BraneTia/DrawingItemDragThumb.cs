using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media;

namespace BraneTia
{
    /// <summary>
    /// The frame of a DrawingItemAdorner (template part PART_DragThumb): dragging it moves the
    /// adorner's item.
    /// </summary>
    public class DrawingItemDragThumb : Thumb
    {
        public DrawingItemDragThumb()
        {
            this.DragDelta += new DragDeltaEventHandler(DrawingItemDragThumb_DragDelta);
        }

        void DrawingItemDragThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            DrawingItemAdorner adorner = this.TemplatedParent as DrawingItemAdorner;
            if (adorner == null)
                return;

            // The change is in the frame's own rotated and scaled space; the frame's transform
            // turns it into a move on the board.
            TransformGroup tg = (TransformGroup)adorner.RenderTransform;
            MoveItem(adorner, tg.Value.Transform(new Vector(e.HorizontalChange, e.VerticalChange)));
        }

        /// <summary>
        /// Moves the adorner's item by shift, given in board coordinates. Strokes are moved point
        /// by point and the frame follows them. An element shares its TransformGroup with the
        /// adorner; the move goes into its translate, child 2, taken back through the transforms
        /// after it, which act on that translate too.
        /// </summary>
        internal static void MoveItem(DrawingItemAdorner adorner, Vector shift)
        {
            if (adorner.AdornedItem is StrokeCollection)
            {
                adorner.TranslateStroke(shift.X, shift.Y);
                adorner.Arrange();
                return;
            }

            TransformGroup tg = (TransformGroup)adorner.RenderTransform;
            Matrix after = Matrix.Identity;
            for (int i = 3; i < tg.Children.Count; i++)
                after.Append(tg.Children[i].Value);
            after.Invert();
            shift = after.Transform(shift);

            TranslateTransform translate = (TranslateTransform)tg.Children[2];
            translate.X += shift.X;
            translate.Y += shift.Y;
        }
    }
}
