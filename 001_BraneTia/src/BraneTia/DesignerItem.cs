using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Xps.Packaging;

namespace BraneTia
{
    /// <summary>
    /// An item of a DesignerCanvas (also the frame of a sub-board holding a DrawingCanvas). Its
    /// template (Themes/DesignerItem.xaml) lays a drag thumb under the content and, while the item
    /// is selected and UIVisible, shows a resize thumb, a RotateThumb, a SizeChrome and buttons
    /// whose Tag is the command passed to ControlCmd. Pages and copies go through XamlWriter, so
    /// the item keeps what it needs to reopen its content in ContentType and ContentData.
    /// </summary>
    public class DesignerItem : ContentControl, ISelectable
    {
        public enum CONTENT_TYPE
        {
            NONE,
            LABEL,
            TEXTBOX,
            TEXTBLOCK,
            SHAPE,
            MOVIE,
            IMAGE,
            WEB,
            FLASH,
            PPT,
            XAML,
            XPS,
            VIDEODEVICE
        }

        public delegate void ItemSelectedHandler(object sender, bool bSelected);
        public delegate void SizedHandler(object sender, double w, double h);
        public delegate void MovedHandler(object sender, double posx, double posy);
        public delegate void RotatingHandler(DesignerItem sender, double initialAngle, double angle);
        public delegate void ControlCmdHandler(DesignerItem sender, string cmd, string arg);

        public event ItemSelectedHandler ItemSelected;

        // Fields rather than events: the canvas (keyboard nudging), RotateThumb and the undo
        // history raise them too.
        public SizedHandler SizedEvent;
        public MovedHandler MovedEvent;
        public RotatingHandler RotatingEvent;
        public ControlCmdHandler ControlCmd;

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(DesignerItem), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty UIVisibleProperty =
            DependencyProperty.Register("UIVisible", typeof(bool), typeof(DesignerItem), new FrameworkPropertyMetadata(true));
        public static readonly DependencyProperty TransparentModeProperty =
            DependencyProperty.Register("TransparentMode", typeof(bool), typeof(DesignerItem), new FrameworkPropertyMetadata(false));

        private MediaElement media;
        // Place or size at the start of a drag, recorded in the canvas history when it ends.
        private double oldX;
        private double oldY;

        static DesignerItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DesignerItem), new FrameworkPropertyMetadata(typeof(DesignerItem)));
        }

        public DesignerItem()
        {
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(cmdButton_Click));
        }

        /// <summary>
        /// Shows the selection handles (with UIVisible).
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// When false the handles and buttons stay hidden even while the item is selected.
        /// </summary>
        public bool UIVisible
        {
            get { return (bool)GetValue(UIVisibleProperty); }
            set { SetValue(UIVisibleProperty, value); }
        }

        /// <summary>
        /// Drops the item's own background and border so only its content shows.
        /// </summary>
        public bool TransparentMode
        {
            get { return (bool)GetValue(TransparentModeProperty); }
            set { SetValue(TransparentModeProperty, value); }
        }

        public CONTENT_TYPE ContentType { get; set; }

        /// <summary>
        /// File path or address the content was made from.
        /// </summary>
        public string ContentData { get; set; }

        /// <summary>
        /// Set by whoever gives the item a new movie.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool NewMediaAttached { get; set; }

        /// <summary>
        /// A frozen item cannot be moved, resized or rotated.
        /// </summary>
        public bool FreezPosition { get; set; }

        /// <summary>
        /// Keeps the movie element the item plays; the item is a movie from then on.
        /// </summary>
        public void SetMedia(MediaElement media)
        {
            this.media = media;
            this.ContentType = CONTENT_TYPE.MOVIE;
        }

        /// <summary>
        /// An XPS document cannot be written out, so it is detached; PrepareToLoad reopens it from
        /// ContentData.
        /// </summary>
        public void PrepareToSave()
        {
            DocumentViewer viewer = this.Content as DocumentViewer;
            if (viewer != null)
                viewer.Document = null;
        }

        /// <summary>
        /// After the item was read back: the movie plays again and the XPS document is reopened.
        /// </summary>
        public void PrepareToLoad()
        {
            this.IsSelected = false;
            MediaElement lmedia = this.Content as MediaElement;
            if (lmedia != null)
            {
                this.SetMedia(lmedia);
                lmedia.LoadedBehavior = MediaState.Manual;
                lmedia.Play();
            }
            DocumentViewer viewer = this.Content as DocumentViewer;
            if (viewer != null && ContentType == CONTENT_TYPE.XPS && File.Exists(ContentData))
            {
                XpsDocument doc = new XpsDocument(ContentData, FileAccess.Read);
                viewer.Document = doc.GetFixedDocumentSequence();
            }
        }

        /// <summary>
        /// Releases the content before the item is taken off the board.
        /// </summary>
        public void Cleanup()
        {
            this.IsSelected = false;
            if (media != null)
            {
                media.Stop();
                media.Close();
                media = null;
            }
            if (this.Content is DocumentViewer)
                ((DocumentViewer)this.Content).Document = null;
            if (this.Content is WebBrowser)
                ((WebBrowser)this.Content).Dispose();
            this.Content = null;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Thumb dragThumb = GetTemplateChild("PART_DragThumb") as Thumb;
            if (dragThumb != null)
            {
                dragThumb.DragStarted += new DragStartedEventHandler(dragThumb_DragStarted);
                dragThumb.DragDelta += new DragDeltaEventHandler(dragThumb_DragDelta);
                dragThumb.DragCompleted += new DragCompletedEventHandler(dragThumb_DragCompleted);
            }
            Thumb resizeThumb = GetTemplateChild("PART_ResizeThumb") as Thumb;
            if (resizeThumb != null)
            {
                resizeThumb.DragStarted += new DragStartedEventHandler(resizeThumb_DragStarted);
                resizeThumb.DragDelta += new DragDeltaEventHandler(resizeThumb_DragDelta);
                resizeThumb.DragCompleted += new DragCompletedEventHandler(resizeThumb_DragCompleted);
            }
        }

        /// <summary>
        /// On a DesignerCanvas a click selects the item alone, or with Shift or Ctrl adds it to
        /// the selection or takes it out; the canvas gets the focus for the arrow and Delete keys.
        /// In play mode nothing is selected.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            DesignerCanvas designer = VisualTreeHelper.GetParent(this) as DesignerCanvas;
            if (designer != null)
            {
                if (designer.CanvasMode == DesignerCanvas.CANVAS_MODE.CANVAS_PLAY)
                    return;
                if ((Keyboard.Modifiers & (ModifierKeys.Shift | ModifierKeys.Control)) != ModifierKeys.None)
                {
                    this.IsSelected = !this.IsSelected;
                    if (this.IsSelected)
                        designer.SelectedItems.Add(this);
                    else
                        designer.SelectedItems.Remove(this);
                }
                else if (!this.IsSelected)
                {
                    designer.DeselectAll();
                    this.IsSelected = true;
                    designer.SelectedItems.Add(this);
                }
                designer.Focus();
            }
            else
                this.IsSelected = true;
            if (ItemSelected != null)
                ItemSelected(this, this.IsSelected);
        }

        void cmdButton_Click(object sender, RoutedEventArgs e)
        {
            // Only the template's buttons carry a command (property, toFront, toBack, closeItem).
            Button btn = e.OriginalSource as Button;
            if (btn == null || btn.TemplatedParent != this || !(btn.Tag is string))
                return;
            e.Handled = true;
            if (ControlCmd != null)
                ControlCmd(this, (string)btn.Tag, null);
        }

        void dragThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            oldX = Canvas.GetLeft(this);
            oldY = Canvas.GetTop(this);
        }

        void dragThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (FreezPosition)
                return;
            // The thumb turns with the item, so its change is turned back to the canvas's axes.
            Vector delta = this.RenderTransform.Value.Transform(new Vector(e.HorizontalChange, e.VerticalChange));
            double left = Canvas.GetLeft(this);
            double top = Canvas.GetTop(this);
            Canvas.SetLeft(this, (double.IsNaN(left) ? 0 : left) + delta.X);
            Canvas.SetTop(this, (double.IsNaN(top) ? 0 : top) + delta.Y);
            if (MovedEvent != null)
                MovedEvent(this, Canvas.GetLeft(this), Canvas.GetTop(this));
        }

        void dragThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            DesignerCanvas designer = VisualTreeHelper.GetParent(this) as DesignerCanvas;
            if (designer != null && !FreezPosition && (oldX != Canvas.GetLeft(this) || oldY != Canvas.GetTop(this)))
                designer.AddHistory(CmdHistoryItem.CMDTYPE.MOVE, this, oldX, oldY);
        }

        void resizeThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            oldX = this.ActualWidth;
            oldY = this.ActualHeight;
        }

        void resizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (FreezPosition)
                return;
            this.Width = Math.Max(this.MinWidth, this.ActualWidth + e.HorizontalChange);
            this.Height = Math.Max(this.MinHeight, this.ActualHeight + e.VerticalChange);
            if (SizedEvent != null)
                SizedEvent(this, this.Width, this.Height);
        }

        void resizeThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            DesignerCanvas designer = VisualTreeHelper.GetParent(this) as DesignerCanvas;
            if (designer != null && !FreezPosition && (oldX != this.Width || oldY != this.Height))
                designer.AddHistory(CmdHistoryItem.CMDTYPE.RESIZE, this, oldX, oldY);
        }
    }
}
