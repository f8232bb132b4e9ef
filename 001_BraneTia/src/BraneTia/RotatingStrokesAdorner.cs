/*
 * Adorns an InkCanvas and turns its current selection into DrawingItemAdorner children that can be
 * moved, scaled and rotated by touch. InitSelection snapshots the selected strokes and elements,
 * builds the adorners around the selection's center and wires their manipulation events. It then
 * clears the canvas selection while FreezeSelection is raised. Each manipulation delta is applied
 * to every adorner in the shared DrawingItemAdorner.SelectedItems list, and the strokes are
 * transformed as well. Cleanup unhooks and clears that list before a new selection is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.ObjectModel;

namespace BraneTia
{
    /// <summary>
    /// DrawingItemAdorner들을 가지고 있는 class
    /// </summary>
    public class RotatingStrokesAdorner : Adorner
    {
        private const int HANDLEMARGIN = 30;

        private Thumb rotateHandle;
        private WrapPanel wpnlCmds;
        private Path outline;
        private VisualCollection visualChildren;
        private Point center;
        private double lastAngle;
        private RotateTransform rotation;
        private Rect strokeBounds = Rect.Empty;
        /// <summary>
        /// Snapshots of the InkCanvas selection taken in InitSelection; they keep the items after
        /// the canvas selection is cleared.
        /// </summary>
        StrokeCollection AdornedStrokes;
        ReadOnlyCollection<UIElement> AdornedElements;

        public RotatingStrokesAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        /// <summary>
        /// drawing canvas에서 이동이나 회전, 스케일 작업이 시작되면 부모 drawingcanvas에서 드로잉 선택 제거 후 DrawingItemAdorner생성
        /// </summary>
        public void InitSelection()
        {
            // Releases the adorners of any earlier selection first, so repeated calls do not leave
            // stale handlers or children behind.
            Cleanup();

            // AdornedElement must be an InkCanvas; otherwise the as-cast yields null and these
            // calls throw.
            AdornedStrokes = (AdornedElement as InkCanvas).GetSelectedStrokes();
            AdornedElements = (AdornedElement as InkCanvas).GetSelectedElements();

           
            Rect selectedbounds = (AdornedElement as InkCanvas).GetSelectionBounds(); 

            // Center of the selection bounds: bounds at (100,50) sized 200x100 give (200,100).
            // Every child adorner uses this point as its transform origin.
            Point transformOriginGlobal = new Point(selectedbounds.X + selectedbounds.Width / 2, selectedbounds.Y + selectedbounds.Height / 2);

            DrawingItemAdorner renderAdorner;

            // A fresh collection replaces the old one, so only adorners built by this call become
            // visual children.
            visualChildren = new VisualCollection(this);

            // All selected strokes share a single adorner, while each hit-testable element gets
            // its own adorner below.
            if (AdornedStrokes.Count > 0)
            {
                renderAdorner = new DrawingItemAdorner(AdornedStrokes, transformOriginGlobal);
                renderAdorner.Visibility = Visibility.Visible;
                renderAdorner.IsManipulationEnabled = true;

                renderAdorner.ManipulationStarting += new EventHandler<ManipulationStartingEventArgs>(this.adorner_ManipulationStarting);
                renderAdorner.ManipulationDelta += new EventHandler<ManipulationDeltaEventArgs>(adorner_ManipulationDelta);
                renderAdorner.ManipulationCompleted += new EventHandler<ManipulationCompletedEventArgs>(adorner_ManipulationCompleted);
                renderAdorner.ManipulationInertiaStarting += new EventHandler<ManipulationInertiaStartingEventArgs>(adorner_ManipulationInertiaStarting);

                visualChildren.Add(renderAdorner);
            }

            // establish manipulation events for each selected element in the adorned
            // tool canvas's selection collection
            foreach (FrameworkElement el in AdornedElements)
            {
                // ignore hit test invisible (ie locked) elements
                if (el.IsHitTestVisible)
                {
                    renderAdorner = new DrawingItemAdorner(el, transformOriginGlobal);
                    renderAdorner.Visibility = Visibility.Visible;
                    renderAdorner.IsManipulationEnabled = true;

                    renderAdorner.ManipulationStarting += new EventHandler<ManipulationStartingEventArgs>(this.adorner_ManipulationStarting);
                    renderAdorner.ManipulationDelta += new EventHandler<ManipulationDeltaEventArgs>(adorner_ManipulationDelta);
                    renderAdorner.ManipulationCompleted += new EventHandler<ManipulationCompletedEventArgs>(adorner_ManipulationCompleted);
                    renderAdorner.ManipulationInertiaStarting += new EventHandler<ManipulationInertiaStartingEventArgs>(adorner_ManipulationInertiaStarting);

                    visualChildren.Add(renderAdorner);
                }
            }



            // Raised only while Select(null, null) runs, so code that checks FreezeSelection can
            // ignore the selection change this clearing causes.
            FreezeSelection = true;
            // remove selection from canvas
            (AdornedElement as InkCanvas).Select(null, null);

            FreezeSelection = false;
        }

        /// <summary>
        /// Drops one adorner both from this adorner's visual children and from the shared
        /// SelectedItems list.
        /// </summary>
        public void RemoveVisual(DrawingItemAdorner a)
        {
            visualChildren.Remove(a);
            DrawingItemAdorner.SelectedItems.Remove(a);
        }


        private void adorner_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
        }

        /// <summary>
        /// freezeselection이 true 이면  drawcanvas paint시 선택을 무시함
        /// RotatingStrokesAdorner.AdornedElement.Select(null, null); 으로 원래의 stroke는 선택과 hittest가 무시됨 
        /// 한번에 여러 stroke를 hittest를 못함
        /// </summary>
        public bool FreezeSelection
        {
            get;
            set;
        }


        /// <summary>
        /// 선택된 DrawingItemAdorner 초기화
        /// </summary>
        public void Cleanup()
        {
            // Works on the static DrawingItemAdorner.SelectedItems list, so it touches every
            // selected adorner, not just children of this instance. Removing a newly created
            // delegate works because delegates for the same method and target compare equal.
            foreach (DrawingItemAdorner a in DrawingItemAdorner.SelectedItems)
            {
                a.ManipulationStarting -= new EventHandler<ManipulationStartingEventArgs>(this.adorner_ManipulationStarting);
                a.ManipulationDelta -= new EventHandler<ManipulationDeltaEventArgs>(adorner_ManipulationDelta);
                a.ManipulationCompleted -= new EventHandler<ManipulationCompletedEventArgs>(adorner_ManipulationCompleted);
                a.ManipulationInertiaStarting -= new EventHandler<ManipulationInertiaStartingEventArgs>(adorner_ManipulationInertiaStarting);

                a.Cleanup();
            }

            DrawingItemAdorner.SelectedItems.Clear();

            if (visualChildren != null)
                visualChildren.Clear();
        }

        public void InvalidateUI()
        {
            this.InvalidateArrange();
        }

        /// <summary>
        /// Unions rectangles whose corner is the TranslateTransform at index 2 of each element's
        /// TransformGroup and whose size is RenderSize, so scale and rotation are not counted. An
        /// empty list returns Rect.Empty, and each element's RenderTransform must be such a group.
        /// </summary>
        public Rect GetSelectedAdornerBounds(List<FrameworkElement> adorners)
        {
            Rect rect = Rect.Empty;

            foreach (FrameworkElement element in adorners)
            {
                var tgTranslate = (element.RenderTransform as TransformGroup).Children[2] as TranslateTransform;

                rect.Union(new Rect(new Point(tgTranslate.X,tgTranslate.Y), element.RenderSize));
            }

            return rect;
           
        }


        private void adorner_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            DrawingItemAdorner owner = sender as DrawingItemAdorner;
            // Only the first manipulator's position, relative to the adorner, decides whether the
            // gesture is cancelled.
            IEnumerator<IManipulator> m = e.Manipulators.GetEnumerator();
            m.MoveNext();

            if (owner.IsCanceledTouchAction(m.Current.GetPosition(owner)))
                e.Cancel();
            else
            {
                // Making this adorner the container puts delta and boundary values in its
                // coordinates.
                e.ManipulationContainer = this;
                e.Handled = true;
            }
        }

        private void adorner_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {

            // The pivot is the center of the static DrawingCanvas.Touch2DownBounds, in canvas
            // coordinates. One delta moves every selected adorner, not only the sender.
            Rect bounds = DrawingCanvas.Touch2DownBounds;
            Point center = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);

            foreach (DrawingItemAdorner itemAdorner in DrawingItemAdorner.SelectedItems)
            {
                FrameworkElement element = itemAdorner as FrameworkElement;

                ManipulationDelta delta = e.DeltaManipulation;

                TransformGroup tg = element.RenderTransform as TransformGroup;

                // Index 3 holds the accumulated manipulation matrix. A group without it gets an
                // identity MatrixTransform inserted there on first use, which expects three
                // existing children.
                if (tg.Children.Count != 4)
                    tg.Children.Insert(3, new MatrixTransform());

                DrawingCanvas canvas = AdornedElement as DrawingCanvas;

                // The pivot is converted into the item's local space and then through its full
                // transform group, so each item turns and scales about the same canvas point.
                Point transformCenter = canvas.TranslatePoint(center, itemAdorner);

                Point centerTranslated;
                if (tg.TryTransform(transformCenter, out centerTranslated))
                {
                    Matrix transformationmatrix = (tg.Children[3] as MatrixTransform).Matrix;

                    // Rotation, then scale, then translation are appended in that order; rotation
                    // is skipped unless AppConfig.IsTouchRotateEnabled is set.
                    if (AppConfig.IsTouchRotateEnabled)
                        transformationmatrix.RotateAt(e.DeltaManipulation.Rotation, centerTranslated.X, centerTranslated.Y);

                    transformationmatrix.ScaleAt(delta.Scale.X, e.DeltaManipulation.Scale.Y, centerTranslated.X, centerTranslated.Y);
                    transformationmatrix.Translate(delta.Translation.X, e.DeltaManipulation.Translation.Y);

                    // Matrix is a struct, so the edited copy has to be written back as a new
                    // MatrixTransform for the change to show.
                    tg.Children[3] = new MatrixTransform(transformationmatrix);

                    element.InvalidateArrange();
                    element.InvalidateMeasure();

                    // due to a problem in the framework, the strokes also need to be transformed

                    if (itemAdorner.AdornedItem is StrokeCollection)
                    {
                        // Stroke points live in canvas coordinates, so the same delta is rebuilt
                        // about the canvas-space pivot. The false argument leaves stylus tip
                        // shapes untransformed.
                        Matrix matrix = new Matrix();

                        if (AppConfig.IsTouchRotateEnabled)
                            matrix.RotateAt(delta.Rotation, center.X, center.Y);

                        matrix.ScaleAt(delta.Scale.X, delta.Scale.Y, center.X, center.Y);
                        matrix.Translate(delta.Translation.X, delta.Translation.Y);

                        ((StrokeCollection)itemAdorner.AdornedItem).Transform(matrix, false);
                    }

                    e.Handled = true;
                    // Container bounds start at its origin with its render size. During inertia,
                    // once the item's transformed bounds leave them, boundary feedback is reported
                    // and the manipulation is completed, stopping the glide.
                    Rect bounds1 = new Rect(((FrameworkElement)e.ManipulationContainer).RenderSize);
                    Rect transformedBounds = element.RenderTransform.TransformBounds(new Rect(element.RenderSize));

                    if (e.IsInertial && !bounds1.Contains(transformedBounds))
                    {
                        e.ReportBoundaryFeedback(e.DeltaManipulation);
                        e.Complete();
                    }
                }
            }
        }

        private void adorner_ManipulationInertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
        {

            // Decelerations are in device-independent units per millisecond squared: 10 * 96 /
            // 1,000,000 = 0.00096 DIP/ms², which is ten inches per second squared at 96 DIP per
            // inch.
            e.TranslationBehavior = new InertiaTranslationBehavior
            {
                InitialVelocity = e.InitialVelocities.LinearVelocity,
                DesiredDeceleration = 10 * 96.0 / (1000.0 * 1000.0)
            };

            e.ExpansionBehavior = new InertiaExpansionBehavior
            {
                InitialVelocity = e.InitialVelocities.ExpansionVelocity,
                DesiredDeceleration = 0.1 * 96
            };

            // 720 / 1,000,000 = 0.00072 degrees/ms², which equals 720 degrees per second squared.
            e.RotationBehavior = new InertiaRotationBehavior
            {
                InitialVelocity = e.InitialVelocities.AngularVelocity,
                DesiredDeceleration = 720 / (1000.0 * 1000.0)
            };

            e.Handled = true;
        }




        #region Required Overridable Interface Implementations

        /// <summary>
        /// Override which supports VisualChildrenCount property; it 
        /// returns the number of child elements in this element's logical tree.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                // No children are reported before the first InitSelection creates visualChildren.
                if (visualChildren == null)
                    return 0;
                return visualChildren.Count;
            }
        }

        /// <summary>
        /// This method returns the child at the specified index. 
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            if (visualChildren == null)
                return null;

            return visualChildren[index];
        }
        #endregion

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }
    }
}
