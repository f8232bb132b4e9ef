/*
 * Implements a WPF design surface on which DesignerItem elements are created, selected, nudged,
 * resized, copied and removed. Items arrive by three paths: a DragObject dropped from a toolbox,
 * whose XAML is parsed and, for toolbox buttons, turned into a media control by MakeMediaObject;
 * files dropped from the shell, routed through m_DelegateOpenDropFiles to OpenDropFiles and
 * AddDroppedItem; and AddDesignerItem for callers that build items themselves. The selectedItems
 * list is the shared selection state: empty-canvas clicks, drops and copies clear it before
 * refilling it, and the keyboard handler acts on whatever it holds. ChildAdded, ChildRemoved and
 * ChildSelected notify listeners, while CmdHistorys records entries that Ctrl+Z and Ctrl+Shift+Z
 * undo and redo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Navigation;
using System.Xml;
using Microsoft.Win32;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;

namespace BraneTia
{
	/// <summary>
	/// Canvas that hosts DesignerItem children and owns their selection, drop handling, keyboard
	/// editing and dirty flag.
	/// </summary>
	public class DesignerCanvas : Canvas
	{
        /// <summary>
        /// Design mode lets the mouse select items and draw a rubber band, and gives newly dropped
        /// items a visible frame. Play mode makes OnMouseDown and OnMouseMove return at once, and
        /// new items get no frame.
        /// </summary>
        public enum CANVAS_MODE
        {
            CANVAS_DESIGN,
            CANVAS_PLAY
        }

        public delegate void ChildAddedHandler(object sender, DesignerItem item);
        public delegate void ChildRemovedHandler(object sender, DesignerItem item);
        public delegate void ChildSelectedHandler(object sender, bool bSelected);
        /// <summary>
        /// Receives the array of dropped file paths and the drop point in canvas coordinates;
        /// OnInitialized attaches OpenDropFiles to it.
        /// </summary>
        public delegate void delegateOpenDropFiles(Array arr, Point pt);

        public DateTime AbsTime;

        /// <summary>
        /// Created with the canvas, so code that reads the field directly (the arrow keys) finds a
        /// list before anything was selected.
        /// </summary>
        private List<ISelectable> selectedItems = new List<ISelectable>();

        /// <summary>
        /// These are public delegate fields rather than events, so any holder can invoke or replace
        /// them; every call site here null-checks them first.
        /// </summary>
        public ChildAddedHandler ChildAdded;
        public ChildRemovedHandler ChildRemoved;
        /// <summary>
        /// OnDrop invokes this for shell file drops without a null check, so it depends on
        /// OnInitialized having attached OpenDropFiles.
        /// </summary>
        public delegateOpenDropFiles m_DelegateOpenDropFiles;

        /// <summary>
        /// Hidden from designer serialization. The getter recreates the list if a caller assigned
        /// null, so code using the property never sees null; the setter swaps in a whole list, as
        /// copySelectedItems does.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ISelectable> SelectedItems
        {
            get
            {
                if (selectedItems == null)
                    selectedItems = new List<ISelectable>();
                return selectedItems;
            }
            set
            {
                selectedItems = value;
            }
        }

        /// <summary>
        /// Set when a press lands on the bare canvas and cleared by OnMouseMove once the left
        /// button is up; while it holds a value, every move adds a RubberbandAdorner anchored at
        /// this point.
        /// </summary>
        Point? rubberbandSelectionStartPoint = null;

        /// <summary>
        /// Undo/redo history: OnKeyDown drives Undo and Redo, and AddHistory and
        /// RemoveSelectedItems append entries.
        /// </summary>
        CmdHistorys Cmds = new CmdHistorys();

        /// <summary>
        /// AllowDrop enables OnDrop, and Focusable lets OnMouseDown give the canvas keyboard focus
        /// so OnKeyDown receives arrows, Delete and Ctrl+Z.
        /// </summary>
        public DesignerCanvas()
        {
            AllowDrop = true;
            Focusable = true;
            CanvasMode = CANVAS_MODE.CANVAS_DESIGN;
        }

        public CANVAS_MODE CanvasMode { get; set; }

        /// <summary>
        /// Dirty flag, set by mouse presses, drops, media creation, copies and history entries, and
        /// cleared at initialization and by PrepareToLoad.
        /// </summary>
        public bool IsModified { get; set; }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Once the current time is past a fixed cutoff, a large, rotated, semi-transparent
            // label is laid over the canvas. It ignores hit tests so it never blocks clicks, and
            // PrepareToSave and PrepareToLoad skip it because it is not a DesignerItem.
            DateTime ddline = new DateTime(2010, 10, 30);
            if (ddline < DateTime.Now)
            {
                Label msg = new Label();
                Canvas.SetLeft(msg, 100);
                Canvas.SetTop(msg, 100);
                msg.Width = 1500;
                msg.Height = 120;
                msg.Content = "zaldarix - Test Period expired";
                msg.FontSize = 80;
                msg.Foreground = new SolidColorBrush(Colors.DarkGray);
                msg.RenderTransformOrigin = new Point(0, 0);
                msg.RenderTransform = new RotateTransform(20);
                msg.Visibility = System.Windows.Visibility.Visible;
                msg.IsHitTestVisible = false;
                msg.Opacity = 0.4;
                Children.Add(msg);
            }
            // Connects shell file drops to OpenDropFiles; without it the file-drop branch of
            // OnDrop would call a null delegate.
            m_DelegateOpenDropFiles += new delegateOpenDropFiles(this.OpenDropFiles);
            // Cleared after setup so a freshly initialized canvas counts as unmodified.
            this.IsModified = false;
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // In play mode even the base handler is skipped, so clicks neither change the
            // selection nor start a rubber band.
            if (CanvasMode == CANVAS_MODE.CANVAS_PLAY)
                return;
            base.OnMouseDown(e);

            // left mouse button was pressed on the DesignerCanvas, not on a DesignerItem
            if (e.Source == this)
            {
                // in case that this click is the start of a 
                // drag operation we cache the start point
                this.rubberbandSelectionStartPoint = new Point?(e.GetPosition(this));

                // if you click directly on the canvas all 
                // selected items are 'de-selected'
                foreach (ISelectable item in this.SelectedItems)
                {
                    item.IsSelected = false;
                }
                // Clears through the field, which is the same list the property loop above just
                // walked.
                selectedItems.Clear();

                this.Focus(); // so it will catch keyboard event
                if (ChildSelected != null)
                {
                    // Listeners receive the canvas itself as sender, together with true, which
                    // marks this call as a deselection rather than an item selection.
                    ChildSelected(this, true); // deselect
                }
                e.Handled = false;
            }
            // Any press in design mode marks the document modified, including a press on an item.
            this.IsModified = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (CanvasMode == CANVAS_MODE.CANVAS_PLAY)
                return;

            base.OnMouseMove(e);

            // if mouse button is not pressed we have no drag operation, ...
            if (e.LeftButton != MouseButtonState.Pressed)
                this.rubberbandSelectionStartPoint = null;

            // ... but if mouse button is pressed and start
            // point value is set we do have one
            if (this.rubberbandSelectionStartPoint.HasValue)
            {

                // The adorner layer is null when the canvas has no adorner decorator above it; in
                // that case no rubber band is drawn.
                AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this);
                if (adornerLayer != null)
                {
                    RubberbandAdorner adorner = new RubberbandAdorner(this, rubberbandSelectionStartPoint);
                    if (adorner != null)
                    {
                        adornerLayer.Add(adorner);
                    }
                }
            }
            // Every move in design mode is marked handled, whether or not a drag is in progress.
            e.Handled = true;
        }

        /// <summary>
        /// Removes the item and raises ChildRemoved; it does not change the selection or record
        /// history, which RemoveSelectedItems does around it.
        /// </summary>
        public void ChildRemove(DesignerItem di)
        {
            Children.Remove(di);
            if (this.ChildRemoved != null)
                this.ChildRemoved(this, di);
        }
        /// <summary>
        /// Builds the content control for a toolbox keyword and sets the item's ContentType to
        /// match; an unknown keyword returns null and leaves the item unchanged. Movie, web and xps
        /// open a dialog at once, and if the user cancels, the empty control is still returned, so
        /// the item is created without a source.
        /// </summary>
        private FrameworkElement MakeMediaObject(string name, DesignerItem di)
        {
            this.IsModified = true;
            switch (name)
            {
                case "movie":
                    di.ContentType = DesignerItem.CONTENT_TYPE.MOVIE;
                    // The player is muted and attached before the dialog, so the item holds it
                    // even when no file is chosen.
                    MediaElement lmedia = new MediaElement();
                    lmedia.IsMuted = true;
                    lmedia.IsHitTestVisible = false;
                    di.SetMedia(lmedia);
                    OpenFileDialog dlg = new OpenFileDialog();
                    dlg.DefaultExt = ".wmv";
                    dlg.Filter = "Movie Files (*.wmv;*.avi;*.mpg;*.mov)|*.wmv;*.avi;*.mpg;*.mov|All Files (*.*)|*.*";
                    if (dlg.ShowDialog() == true)
                    {
                        lmedia.Source = new System.Uri(dlg.FileName);
                        lmedia.IsHitTestVisible = false;
                        di.SetMedia(lmedia);
                        di.ContentData = dlg.FileName;
                        di.NewMediaAttached = true;
                        // Manual loaded behavior allows Play to be called directly, so playback
                        // starts as soon as the file is picked.
                        lmedia.LoadedBehavior = MediaState.Manual;
                        lmedia.Play();
                    }
                    return lmedia;
                case "textblock":
                    TextBlock lblock = new TextBlock();
                    lblock.TextWrapping = TextWrapping.Wrap;
                    lblock.FontSize = 24;
                    di.ContentType = DesignerItem.CONTENT_TYPE.TEXTBLOCK;
                    lblock.IsHitTestVisible = false;
                    return lblock;

                case "textbox":
                    TextBox ltbox = new TextBox();
                    ltbox.TextWrapping = TextWrapping.Wrap;
                    ltbox.FontSize = 24;
                    ltbox.IsHitTestVisible = false;
                    di.ContentType = DesignerItem.CONTENT_TYPE.TEXTBOX;
                    return ltbox;

                case "label":
                    Label llabel = new Label();
                    di.ContentType = DesignerItem.CONTENT_TYPE.LABEL;
                    llabel.FontSize = 24;

                    llabel.IsHitTestVisible = false;
                    // Only the label case turns off clipping on the item itself, so label text may
                    // draw past the item's frame.
                    di.ClipToBounds = false;
                    return llabel;

                case "image":
                    Image limage = new Image();
                    limage.Stretch= Stretch.Fill;
                    limage.IsHitTestVisible = false;
                    di.ContentType = DesignerItem.CONTENT_TYPE.IMAGE;
                    return limage;
                case "web":
                    di.ContentType = DesignerItem.CONTENT_TYPE.WEB;
                    Frame lframe = new Frame();
                    lframe.NavigationUIVisibility = NavigationUIVisibility.Hidden;
                    lframe.Visibility = Visibility.Visible;
                    // Unlike the other controls, the frame stays hit-testable so the page inside
                    // it can take clicks.
                    lframe.IsHitTestVisible = true;
                    UrlInputWindow dlgUrl = new UrlInputWindow();
                    // The dialog is prefilled with the item's current ContentData.
                    dlgUrl.Url = di.ContentData;
                    if (dlgUrl.ShowDialog() == true)
                    {
                        string url;
                        if (dlgUrl.Url.Contains("http://") || dlgUrl.Url.Contains("https://"))
                        {
                            url = dlgUrl.Url;
                        }
                        else
                        {
                            url = "http://" + dlgUrl.Url;
                        }
                        // A malformed address makes the Uri constructor throw; the error is
                        // reported in a message box and the frame is returned without a page.
                        try
                        {
                            lframe.Navigate(new Uri(url));
                        }
                        catch(Exception)
                        {
                            MessageBox.Show("url형태가 이 올바르지 않습니다");
                        }
                    }
                    return lframe;
                case "flash":
                    // Flash and ppt both get a hidden, non-hit-testable WebBrowser with no source;
                    // OnDrop hides WebBrowser content again after assigning it.
                    di.ContentType = DesignerItem.CONTENT_TYPE.FLASH;
                    WebBrowser wb = new WebBrowser();
                    wb.Visibility = System.Windows.Visibility.Hidden;
                    wb.IsHitTestVisible = false;
                    return wb;
                case "ppt":
                    di.ContentType = DesignerItem.CONTENT_TYPE.PPT;
                    WebBrowser wb1 = new WebBrowser();
                    wb1.Visibility = System.Windows.Visibility.Hidden;
                    wb1.IsHitTestVisible = false;
                    return wb1;
                case "xaml":
                    di.ContentType = DesignerItem.CONTENT_TYPE.XAML;
                    Frame lframe2 = new Frame();
                    lframe2.NavigationUIVisibility = NavigationUIVisibility.Hidden;
                    lframe2.Visibility = Visibility.Visible;
                    lframe2.IsHitTestVisible = false;
                    return lframe2;
                case "xps":
                    di.ContentType = DesignerItem.CONTENT_TYPE.XPS;
                    DocumentViewer lDocViewer = new DocumentViewer();
                    OpenFileDialog dlg2 = new OpenFileDialog();
                    dlg2.DefaultExt = ".xps";
                    dlg2.Filter = "XPS Files (*.xps)|*.xps|All Files (*.*)|*.*";
                    if (dlg2.ShowDialog() == true)
                    {
                        di.ContentData = dlg2.FileName;
                        // The XPS file is opened read-only and its fixed document sequence is
                        // handed to the viewer; cancelling the dialog leaves an empty viewer.
                        XpsDocument doc = new XpsDocument(dlg2.FileName, FileAccess.Read);
                        lDocViewer.Document = doc.GetFixedDocumentSequence();
                    }
                    return lDocViewer;

                default:
                    return null;
            }
        }

        protected override void OnDrop(DragEventArgs e)
		{
			base.OnDrop(e);
            this.IsModified = true;
			// Toolbox drags carry a DragObject with XAML; anything else, or a DragObject with
			// empty XAML, falls through to the file-drop branch.
			DragObject dragObject = e.Data.GetData(typeof(DragObject)) as DragObject;
            if (dragObject != null && !String.IsNullOrEmpty(dragObject.Xaml))
            {
                DesignerItem newItem = null;
                // An ImageButton root's string Content names the media type for MakeMediaObject;
                // any other root element becomes the item content directly.
                Object content = XamlReader.Load(XmlReader.Create(new StringReader(dragObject.Xaml)));
                newItem = new DesignerItem();
                FrameworkElement feContent = null;
                 if (content is ImageButton )
                {
                     feContent = MakeMediaObject((content as ImageButton).Content as string, newItem);
                    newItem.Content = feContent;
                    if (newItem.Content is WebBrowser)
                        (newItem.Content as FrameworkElement).Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                     feContent = content as FrameworkElement;
                    newItem.Content = feContent;
                }

                // The slate background and blue border are the design-mode frame; items dropped in
                // play mode keep the DesignerItem defaults.
                if (CanvasMode == CANVAS_MODE.CANVAS_DESIGN)
                {
                    newItem.Background = Brushes.SlateGray;
                    newItem.BorderThickness = new Thickness(2);
                    newItem.BorderBrush = Brushes.DarkBlue;
                }
                newItem.ItemSelected += new DesignerItem.ItemSelectedHandler(DesignerItem_ItemSelected);

                // Rotation or scale transforms on the content pivot around its center.
                feContent.RenderTransformOrigin = new Point(0.5, 0.5);

				Point position = e.GetPosition(this);
                // With a desired size, the item is centered on the drop point and clamped at the
                // top and left edges. For example, a 200x100 item dropped at (50, 300) gets Left =
                // max(0, 50 - 100) = 0 and Top = 300 - 50 = 250. Without a desired size, its
                // top-left corner sits at the drop point.
                if(dragObject.DesiredSize.HasValue)
                {
                    Size desiredSize = dragObject.DesiredSize.Value;
                    newItem.Width = desiredSize.Width;
                    newItem.Height = desiredSize.Height;

                    Canvas.SetLeft(newItem, Math.Max(0, position.X - newItem.Width / 2));
                    Canvas.SetTop(newItem, Math.Max(0, position.Y  - newItem.Height / 2));
                }
                else
                {
				    Canvas.SetLeft(newItem, Math.Max(0, position.X));
                    Canvas.SetTop(newItem, Math.Max(0, position.Y ));
                }

				Children.Add(newItem);
                // The child count grows with each add, so the newest item is given a higher
                // z-index than earlier drops.
                Panel.SetZIndex(newItem, Children.Count);

                if (this.ChildAdded != null)
                    this.ChildAdded(this, newItem);

                // The new item becomes the only selection, and ChildSelected reports it with true.
                foreach (ISelectable item in this.SelectedItems)
                {
                    item.IsSelected = false;
                }
                SelectedItems.Clear();
                newItem.IsSelected = true;

                this.SelectedItems.Add(newItem);
                if (ChildSelected != null)
                {
                    ChildSelected(newItem, true);
                }
                e.Handled = true;          
            }
            else
            {
                // File drops arrive as an array of path strings; when the data holds no file list
                // the array is null and nothing happens.
                Array arr = (Array)e.Data.GetData(DataFormats.FileDrop);
                if (arr != null)
                    this.m_DelegateOpenDropFiles(arr, e.GetPosition(this));
            }
		}
        /// <summary>
        /// Creates a 200x200 item for one dropped file of the given type, with its top-left at the
        /// drop point clamped to zero, and makes it the only selection. Any type other than movie,
        /// image or xps returns before an item is built. The framing, z-order and notification
        /// steps match OnDrop.
        /// </summary>
        private void AddDroppedItem(string path, string type,Point position)
        {
            DesignerItem newItem = new DesignerItem();
            UIElement ctrl;

            if (type  == "movie")
            {
                MediaElement media = new MediaElement();
                media.IsMuted = true;
                media.IsHitTestVisible = false;
                media.Source = new System.Uri(path);
                newItem.SetMedia(media);
                newItem.ContentType = DesignerItem.CONTENT_TYPE.MOVIE;
                newItem.NewMediaAttached = true;
                media.LoadedBehavior = MediaState.Manual;
                // Unlike the toolbox movie, the source is known up front, so playback starts
                // immediately.
                media.Play();
                ctrl = media;
            }
            else if (type == "image")
            {
                Image image = new Image();
                image.Stretch = Stretch.Fill;
                image.IsHitTestVisible = false;
                BitmapImage bmpImg = new BitmapImage(new Uri(path));

                image.Source = bmpImg;
                newItem.ContentType = DesignerItem.CONTENT_TYPE.IMAGE;
                ctrl = image;
            }
            else if (type == "xps")
            {
                DocumentViewer lDocViewer = new DocumentViewer();
                XpsDocument doc = new XpsDocument(path, FileAccess.Read);
                lDocViewer.Document = doc.GetFixedDocumentSequence();
                newItem.ContentType = DesignerItem.CONTENT_TYPE.XPS;
                ctrl = lDocViewer;
            }
            else
                return;
            // The file path is kept as ContentData for every type.
            newItem.ContentData = path;
            newItem.Content = ctrl;
            if (CanvasMode == CANVAS_MODE.CANVAS_DESIGN)
            {
                newItem.Background = Brushes.SlateGray;
                newItem.BorderThickness = new Thickness(2);
                newItem.BorderBrush = Brushes.DarkBlue;
            }
            newItem.ItemSelected += new DesignerItem.ItemSelectedHandler(DesignerItem_ItemSelected);

            (ctrl as FrameworkElement).RenderTransformOrigin = new Point(0.5, 0.5);

            Canvas.SetLeft(newItem, Math.Max(0, position.X));
            Canvas.SetTop(newItem, Math.Max(0, position.Y));
            newItem.Width = 200;
            newItem.Height = 200;

            Children.Add(newItem);
            Panel.SetZIndex(newItem, Children.Count);

            if (this.ChildAdded != null)
                this.ChildAdded(this, newItem);

            foreach (ISelectable item in this.SelectedItems)
            {
                item.IsSelected = false;
            }
            SelectedItems.Clear();
            newItem.IsSelected = true;

            this.SelectedItems.Add(newItem);
            if (ChildSelected != null)
            {
                ChildSelected(newItem, true);
            }
        }

        private void OpenDropFiles (Array arr,Point pt)
        {
            // Each path is dispatched by its lower-cased extension, so .JPG and .jpg match alike.
            // Paths that are not existing files, such as folders, and unlisted extensions are
            // skipped.
            for (int x = 0; x < arr.Length; x++)
            {
                FileInfo finfo = new FileInfo(arr.GetValue(x).ToString());
                if (finfo.Exists)
                {
                    switch (finfo.Extension.ToLower())
                    {
                        case ".wmv":
                        case ".avi":
                        case ".divx":
                        case ".mov":
                        case ".mp4":
                        case ".mpg":
                        case ".mpeg":
                            // Every file uses the same drop point, so several dropped files stack
                            // in one place, and because each AddDroppedItem clears the selection,
                            // only the last one stays selected.
                            this.AddDroppedItem(arr.GetValue(x).ToString(), "movie", pt);
                            break;
                        case ".jpg":
                        case ".gif":
                        case ".png":
                        case ".bmp":
                            this.AddDroppedItem(arr.GetValue(x).ToString(), "image", pt);
                            break;
                        case ".xps":
                            this.AddDroppedItem(arr.GetValue(x).ToString(), "xps", pt);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Raised by OnMouseDown, OnDrop, AddDroppedItem and copySelectedItems, and forwarded from
        /// each item's ItemSelected through DesignerItem_ItemSelected.
        /// </summary>
        public event ChildSelectedHandler ChildSelected;
        /// <summary>
        /// Subscribed to each item this canvas adds or copies; it passes the item's notice on
        /// unchanged.
        /// </summary>
        public void DesignerItem_ItemSelected(object sender, bool bSelected)
        {
            if (ChildSelected != null)
            {
                ChildSelected(sender, bSelected);
            }
        }

        /// <summary>
        /// Clears the flag on every selected item before emptying the list; no ChildSelected is
        /// raised.
        /// </summary>
        public void DeselectAll()
        {
			foreach (ISelectable item in this.SelectedItems)
			{
				item.IsSelected = false;
			}
			SelectedItems.Clear();
        }
        /// <summary>
        /// Adds an existing item and subscribes to its selection event, but raises no ChildAdded
        /// and sets no z-index.
        /// </summary>
        public void AddDesignerItem(DesignerItem di)
        {
            Children.Add(di);
            di.ItemSelected += new DesignerItem.ItemSelectedHandler(DesignerItem_ItemSelected);
        }
        /// <summary>
        /// Removes the item without raising ChildRemoved and without unsubscribing from
        /// ItemSelected.
        /// </summary>
        public void RemoveDesignerItem(DesignerItem di)
        {
            Children.Remove(di);
        }
        public Color ScreenBackColor { get; set; }
        /// <summary>
        /// Fills a rectangle with ScreenBackColor over the base background. It uses Width and
        /// Height, so the fill follows the explicitly set dimensions rather than the laid-out size.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            SolidColorBrush myBrush = new SolidColorBrush(ScreenBackColor);

            dc.DrawRectangle(myBrush, null, new Rect(0, 0, this.Width, this.Height));
        }
        /// <summary>
        /// Duplicates each selected item by saving it with XamlWriter and parsing the markup back,
        /// adds the copies, and leaves only the copies selected. The originals are all deselected
        /// before any of them is serialized.
        /// </summary>
        public void copySelectedItems()
        {
            this.IsModified = true;
            List<ISelectable> temp = SelectedItems;
            foreach (DesignerItem item in temp)
            {
                item.IsSelected = false;
            }

            // A new list replaces the selection so the loop below can fill it while still walking
            // the old list held in temp.
            SelectedItems = new List<ISelectable>();
            foreach (DesignerItem item in temp)
            {
                String srcXaml = System.Windows.Markup.XamlWriter.Save(item);
                // Null Name attributes are stripped from the saved markup before it is parsed
                // back.
                srcXaml = srcXaml.Replace("Name=\"{x:Null}\"", "");
                DesignerItem newItem = (DesignerItem)XamlReader.Load(XmlReader.Create(new StringReader(srcXaml)));

                newItem.ItemSelected += new DesignerItem.ItemSelectedHandler(DesignerItem_ItemSelected);
                this.Children.Add(newItem);
                // Left and Top are read from the copy's own restored values, so each copy lands
                // exactly over its original.
                Canvas.SetLeft(newItem, Canvas.GetLeft(newItem));
                Canvas.SetTop(newItem, Canvas.GetTop(newItem));
                newItem.Visibility = Visibility.Visible;
                SelectedItems.Add(newItem);
                if (this.ChildAdded != null)
                    this.ChildAdded(this, newItem);
            }

            // Selection is set only after all copies exist, and ChildSelected fires once per copy.
            foreach (DesignerItem item in SelectedItems)
            {
                item.IsSelected = true;
                if (ChildSelected != null)
                {
                    ChildSelected(item, true);
                }
            }
        }

        /// <summary>
        /// Clears the selection, then lets each DesignerItem child prepare itself; other children
        /// are skipped.
        /// </summary>
        public void PrepareToSave()
        {
            this.DeselectAll();
            foreach (UIElement child in Children)
            {
                if (child is DesignerItem)
                {
                    DesignerItem targetItem = child as DesignerItem;
                    targetItem.PrepareToSave();
                }
            }
        }

        /// <summary>
        /// Runs the same selection clear and per-item pass as PrepareToSave, then marks the canvas
        /// unmodified.
        /// </summary>
        public void PrepareToLoad()
        {
            this.DeselectAll();
            foreach (UIElement child in Children)
            {
                if (child is DesignerItem)
                {
                    DesignerItem targetItem = child as DesignerItem;
                    targetItem.PrepareToLoad();
                }
            }
            this.IsModified = false;
        }
        /// <summary>
        /// Records an entry with the item's previous position and marks the document modified.
        /// </summary>
        public void AddHistory(CmdHistoryItem.CMDTYPE type, DesignerItem di, double oldx, double oldy)
        {
            this.Cmds.AddHistory(type, this, di, oldx, oldy);
            this.IsModified = true;
        }
        /// <summary>
        /// Ctrl+Shift+Z redoes and Ctrl+Z undoes. Otherwise, Shift with an arrow resizes every
        /// selected item by one unit and a bare arrow moves it by one unit, raising SizedEvent or
        /// MovedEvent per item. Delete asks for confirmation before removing. Unlike the mouse
        /// handlers, this also runs in play mode.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Bit tests, so Ctrl held with Alt still reaches undo and redo.
            if((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                if((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                {
                    if (e.Key == Key.Z)
                        this.Cmds.Redo();
                }
                else
                {
                    if(e.Key == Key.Z)
                    this.Cmds.Undo();
                }
            }
            else
            {
                // Exact equality: Shift held with Alt does not match here and falls into the move
                // branch below.
                if (Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    switch (e.Key)
                    {
                        case Key.Left:
                            // Walks the field directly and casts each entry to DesignerItem. Left
                            // shrinks the width, so a 200-wide item becomes 199.
                            foreach (DesignerItem item in selectedItems)
                            {
                                item.Width -= 1;
                                if(item.SizedEvent != null)
                                    item.SizedEvent(item, item.Width, item.Height);
                            }
                            e.Handled = true;
                            break;
                        case Key.Right:
                            foreach (DesignerItem item in selectedItems)
                            {
                                item.Width += 1;
                                if (item.SizedEvent != null)
                                    item.SizedEvent(item, item.Width, item.Height);
                            }
                            e.Handled = true;
                            break;
                        case Key.Up:
                            foreach (DesignerItem item in selectedItems)
                            {
                                // Up shrinks the height and Down grows it, mirroring Left and
                                // Right for the width.
                                item.Height -= 1;
                                if (item.SizedEvent != null)
                                    item.SizedEvent(item, item.Width, item.Height);
                            }
                            e.Handled = true;
                            break;
                        case Key.Down:
                            foreach (DesignerItem item in selectedItems)
                            {
                                item.Height += 1;
                                if (item.SizedEvent != null)
                                    item.SizedEvent(item, item.Width, item.Height);
                            }
                            e.Handled = true;
                            break;
                    }
                }
                else
                {
                    switch (e.Key)
                    {
                        case Key.Left:
                            foreach (DesignerItem item in selectedItems)
                            {
                                // Moves use the attached Canvas.Left and Canvas.Top values, and
                                // MovedEvent reports the new position.
                                Canvas.SetLeft(item, Canvas.GetLeft(item) - 1);
                                if (item.MovedEvent != null)
                                    item.MovedEvent(item, Canvas.GetLeft(item), Canvas.GetTop(item));
                            }
                            e.Handled = true;
                            break;
                        case Key.Right:
                            foreach (DesignerItem item in selectedItems)
                            {
                                Canvas.SetLeft(item, Canvas.GetLeft(item) + 1);
                                if (item.MovedEvent != null)
                                    item.MovedEvent(item, Canvas.GetLeft(item), Canvas.GetTop(item));
                            }
                            e.Handled = true;
                            break;
                        case Key.Up:
                            foreach (DesignerItem item in selectedItems)
                            {
                                Canvas.SetTop(item, Canvas.GetTop(item) - 1);
                                if (item.MovedEvent != null)
                                    item.MovedEvent(item, Canvas.GetLeft(item), Canvas.GetTop(item));
                            }
                            e.Handled = true;
                            break;
                        case Key.Down:
                            foreach (DesignerItem item in selectedItems)
                            {
                                Canvas.SetTop(item, Canvas.GetTop(item) + 1);
                                if (item.MovedEvent != null)
                                    item.MovedEvent(item, Canvas.GetLeft(item), Canvas.GetTop(item));
                            }
                            e.Handled = true;
                            break;
                        case Key.Delete:
                            // Items are removed only when the user answers the prompt with OK.
                            if (MessageBox.Show("선택된 개체를 지울까요?", "", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                            {
                                this.RemoveSelectedItems();
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Each selected item is deselected, removed with a ChildRemoved notice, and recorded as a
        /// DELETE history entry. The list is cleared only after the loop, so indexing stays valid
        /// throughout.
        /// </summary>
        public void RemoveSelectedItems()
        {
            for (int x = 0; x < SelectedItems.Count; x++)
            {
                DesignerItem item = (DesignerItem)SelectedItems[x];
                item.IsSelected = false;
                this.ChildRemove(item);
                this.Cmds.AddHistory(CmdHistoryItem.CMDTYPE.DELETE, this, item);
            }
            this.SelectedItems.Clear();
        }
	}
}
