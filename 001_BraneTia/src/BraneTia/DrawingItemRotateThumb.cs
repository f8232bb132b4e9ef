using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;

namespace BraneTia
{
    /// <summary>
    /// The rotate handle of a DrawingItemAdorner (template part PART_RotateDecorator): rotates the
    /// adorner's item by the angle the pointer sweeps around the item's centre.
    /// </summary>
    public class DrawingItemRotateThumb : Thumb
    {
        private DrawingItemAdorner adorner;
        private UIElement board;
        private Point centerPoint;
        private Vector startVector;
        private double initialAngle;
        private double appliedAngle;

        public DrawingItemRotateThumb()
        {
            this.DragStarted += new DragStartedEventHandler(DrawingItemRotateThumb_DragStarted);
            this.DragDelta += new DragDeltaEventHandler(DrawingItemRotateThumb_DragDelta);
        }

        void DrawingItemRotateThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            adorner = this.TemplatedParent as DrawingItemAdorner;
            board = adorner == null ? null : VisualTreeHelper.GetParent(adorner) as UIElement;
            if (board == null)
                return;

            // The centre and every pointer vector are measured in the layer that holds the
            // adorners, which lies over the board.
            centerPoint = adorner.TranslatePoint(new Point(adorner.Width / 2, adorner.Height / 2), board);
            startVector = Point.Subtract(Mouse.GetPosition(board), centerPoint);
            initialAngle = Rotation.Angle;
            appliedAngle = 0;
        }

        void DrawingItemRotateThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (board == null)
                return;

            double angle = Vector.AngleBetween(startVector, Point.Subtract(Mouse.GetPosition(board), centerPoint));

            if (adorner.AdornedItem is StrokeCollection)
            {
                // Stroke points are rotated in place, so only the part not yet applied is added.
                adorner.RotateStroke(angle - appliedAngle);
                appliedAngle = angle;
                adorner.Arrange();
            }
            else
            {
                // Child 0 of the TransformGroup the element shares with the adorner; it turns
                // about the render transform origin, the element's centre.
                Rotation.Angle = initialAngle + angle;
            }
        }

        RotateTransform Rotation
        {
            get { return (RotateTransform)((TransformGroup)adorner.RenderTransform).Children[0]; }
        }
    }
}
