using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoCaptureDevice;

namespace ToolbarControlLibrary
{
    /// <summary>
    /// Shows the camera's picture in VideoCaptureLayer; with no camera the layer says so.
    /// </summary>
    public class VisualPresenterCtrl : ContentControl
    {
        public VisualPresenterCtrl()
        {
            Border layer = new Border { Background = Brushes.Black };
            CaptureDevice camera = CaptureDevice.OpenDefault();
            if (camera == null)
                layer.Child = new TextBlock
                {
                    Text = "No camera",
                    Foreground = Brushes.White,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
            else
                layer.Child = new Image { Source = camera.Picture };
            VideoCaptureLayer = layer;
            Content = layer;
        }

        /// <summary>
        /// The element drawing the camera's picture (what a capture renders to an image).
        /// </summary>
        public FrameworkElement VideoCaptureLayer { get; private set; }
    }
}
