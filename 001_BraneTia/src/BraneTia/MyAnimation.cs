using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BraneTia
{
    /// <summary>
    /// Animated zoom of the board. The scale is the board's LayoutTransform, so the ScrollViewer
    /// around it (zoomView) grows or shrinks its extent and can scroll the whole enlarged board;
    /// zoomView's ScrollChanged handler keeps the point at the middle of the view in place, which
    /// makes the board zoom about that centre.
    /// </summary>
    public class MyAnimation
    {
        /// <summary>
        /// Each zoom step multiplies or divides the scale by this.
        /// </summary>
        const double ZoomStep = 1.25;

        private FrameworkElement target;
        private Duration duration;

        /// <summary>
        /// sender is not used by the zoom animations (callers pass null).
        /// </summary>
        public MyAnimation(object sender, FrameworkElement target, int milliseconds)
        {
            this.target = target;
            this.duration = new Duration(TimeSpan.FromMilliseconds(milliseconds));
        }

        /// <summary>
        /// center is the point of the board at the middle of the view, in the scrolled view's
        /// coordinates; zoomView's ScrollChanged already keeps that point in place, so it needs
        /// no work here.
        /// </summary>
        public MyAnimation(object sender, FrameworkElement target, int milliseconds, Point center)
            : this(sender, target, milliseconds)
        {
        }

        /// <summary>
        /// "SlideZoomIn" or "SlideZoomOut"; any other name does nothing.
        /// </summary>
        public void StartAnimation(string name)
        {
            double factor;
            if (name == "SlideZoomIn")
                factor = ZoomStep;
            else if (name == "SlideZoomOut")
                factor = 1.0 / ZoomStep;
            else
                return;

            ScaleTransform scale = ScaleOf(this.target);

            // A step started while another still runs goes on from the scale shown now. The end
            // value is set as the base value first and the animation stops at the end, so the
            // scale stays settable afterwards (e.g. a zoom reset).
            double fromX = scale.ScaleX, fromY = scale.ScaleY;
            scale.ScaleX = fromX * factor;
            scale.ScaleY = fromY * factor;
            scale.BeginAnimation(ScaleTransform.ScaleXProperty,
                new DoubleAnimation(fromX, fromX * factor, this.duration) { FillBehavior = FillBehavior.Stop });
            scale.BeginAnimation(ScaleTransform.ScaleYProperty,
                new DoubleAnimation(fromY, fromY * factor, this.duration) { FillBehavior = FillBehavior.Stop });
        }

        /// <summary>
        /// The target's zoom, its LayoutTransform. A transform that is not a changeable
        /// ScaleTransform (the frozen identity at first) is replaced by one of the same scale.
        /// </summary>
        internal static ScaleTransform ScaleOf(FrameworkElement target)
        {
            ScaleTransform scale = target.LayoutTransform as ScaleTransform;
            if (scale == null || scale.IsFrozen)
            {
                Matrix m = target.LayoutTransform.Value;
                scale = new ScaleTransform(m.M11, m.M22);
                target.LayoutTransform = scale;
            }
            return scale;
        }
    }
}
