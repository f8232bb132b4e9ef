using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace BraneTia
{
    /// <summary>
    /// What a board item is and holds, kept in the item's Tag. Pages and clones go through
    /// XamlWriter and XamlReader, so it has a parameterless constructor and settable properties.
    /// The item itself is not written out; a loaded or cloned item gets it back through SetTarget.
    /// </summary>
    public class ItemDesc
    {
        public enum CONTENT_TYPE { NONE, LABEL, TEXTBOX, TEXTBLOCK, SHAPE, MOVIE, IMAGE, WEB, FLASH, PPT, XAML, XPS, VIDEODEVICE }

        public ItemDesc()
        {
        }

        public ItemDesc(CONTENT_TYPE contentType, FrameworkElement target, string contentData)
            : this(contentType, target, contentData, false)
        {
        }

        public ItemDesc(CONTENT_TYPE contentType, FrameworkElement target, string contentData, bool isMaximized)
        {
            ContentType = contentType;
            ContentData = contentData;
            IsMaximized = isMaximized;
            SetTarget(target);
        }

        public CONTENT_TYPE ContentType { get; set; }

        /// <summary>
        /// The file path or address the item shows, or null.
        /// </summary>
        public string ContentData { get; set; }

        public bool IsMaximized { get; set; }

        /// <summary>
        /// Place and size before the item was maximized; 0 wide until then.
        /// </summary>
        public Rect NormalStateBounds { get; set; }

        /// <summary>
        /// The item's transforms before it was maximized.
        /// </summary>
        public TransformGroup NormalTransformGroup { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FrameworkElement Target { get; private set; }

        public void SetTarget(FrameworkElement target)
        {
            Target = target;
        }
    }
}
