using System.Windows;

namespace BraneTia
{
    /// <summary>
    /// Payload dragged onto DrawingCanvas or DesignerCanvas. Xaml, when set, is a palette item
    /// saved with XamlWriter that the drop builds again; without Xaml, Data is a document path
    /// or an array of file paths to open.
    /// </summary>
    public class DragObject
    {
        public string Xaml { get; set; }

        /// <summary>
        /// Size of the new item; null keeps the size the XAML gives.
        /// </summary>
        public Size? DesiredSize { get; set; }

        /// <summary>
        /// DrawingCanvas casts it to string for a palette item (the media file path, may be null).
        /// </summary>
        public object Data { get; set; }
    }
}
