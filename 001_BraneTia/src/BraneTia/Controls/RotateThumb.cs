/*
 * Lets the user rotate the ContentControl held as its DataContext by dragging this thumb. Drag
 * start records three things: the item's center on its parent Canvas, the pointer's offset from
 * that center, and the item's current matrix and angle. Each drag delta measures how far the
 * pointer has swung around that center and rebuilds the item's transform from the saved matrix.
 * Items with FreezPosition set are left untouched.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace BraneTia.Controls
{
    public class RotateThumb : Thumb
    {

        private double initialAngle;
        private Matrix mat;
        private Vector startVector;
        private Point centerPoint;
        private ContentControl designerItem;
        private Canvas canvas;


        public RotateThumb()
        {
            this.DragDelta += new DragDeltaEventHandler(RotateThumb_DragDelta);
            this.DragStarted += new DragStartedEventHandler(RotateThumb_DragStarted);
            this.DragCompleted += new DragCompletedEventHandler(RotateThumb_DragCompleted);


        }



        void RotateThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            designerItem = this.DataContext as ContentControl;
        }

        void RotateThumb_DragStarted(object sender, DragStartedEventArgs e)
        {

            designerItem = this.DataContext as ContentControl;

            if (designerItem != null)
            {
                if (((DesignerItem)designerItem).FreezPosition)
                    return;

                canvas = VisualTreeHelper.GetParent(designerItem) as Canvas;

                if (canvas != null)
                {
                    centerPoint = designerItem.TranslatePoint(new Point(designerItem.Width / 2, designerItem.Height / 2), canvas);
                    Point startPoint = Mouse.GetPosition(canvas);

                    startVector = Point.Subtract(startPoint, centerPoint);

                    // RenderTransform must be a MatrixTransform here; keeping its matrix lets
                    // every delta start over from the drag-start state.
                    mat = ((MatrixTransform)designerItem.RenderTransform).Matrix;
                    // Starting rotation in degrees: a pure 90° rotation has M11 = 0 and M12 = 1,
                    // so Atan2 gives 90.
                    initialAngle = System.Math.Atan2(mat.M12, mat.M11) * 180 / System.Math.PI;
                }
            }


        }


        void RotateThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {

            if (designerItem != null && this.canvas != null)
            {

                if (((DesignerItem)designerItem).FreezPosition)
                    return;


                Point currentPoint = Mouse.GetPosition(canvas);
                Vector deltaVector = Point.Subtract(currentPoint, centerPoint);

                // Signed sweep in degrees: a start vector of (10,0) and a current vector of (0,10)
                // give 90.
                double angle = Vector.AngleBetween(startVector, deltaVector);

                Matrix m = mat;

                m.RotateAt(angle, 0, 0);

                designerItem.RenderTransform = new MatrixTransform(m);

                if (((DesignerItem)designerItem).RotatingEvent != null)
                    ((DesignerItem)designerItem).RotatingEvent((DesignerItem)designerItem, initialAngle, angle);
            }
        }
    }
}
