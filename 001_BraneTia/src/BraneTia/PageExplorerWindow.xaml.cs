using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Win32;
using DocumentHosts;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace BraneTia
{
    /// <summary>
    /// The page panel: lists the pages of the open document as ScheduleListItem thumbnails. Each page
    /// holds its board as XAML (XamlWriter), which the main window loads back (XamlReader) when the
    /// page changes. A document is one XML file (extension .ep7) holding every page's name, creation
    /// time and board XAML; thumbnails are made again from the XAML when it is opened.
    /// </summary>
    public partial class PageExplorerWindow : Popup
    {
        public delegate void PageImportHandler(bool isImporting);
        public delegate void PageChangedHandler(ScheduleListItem sli);

        /// <summary>
        /// Raised with true before an import adds pages and with false after it.
        /// </summary>
        public event PageImportHandler PageImporting;

        /// <summary>
        /// Raised when the user picks a page or a navigation call moves to one; the main window then
        /// shows that page's board.
        /// </summary>
        public event PageChangedHandler PageChanged;

        internal const string DocuFileFilter = "EduPen7 Document (*.ep7)|*.ep7";
        private const int MaxMRUFiles = 10;
        private const int ThumbnailWidth = 320;

        // The document file the pages were opened from or saved to; null until then.
        private string mDocuFilePath;
        private ScheduleListItem mSelected;

        public PageExplorerWindow()
        {
            InitializeComponent();

            using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(AppConfig.RegRootKey))
                MRUFiles = new List<string>((string[])regKey.GetValue("MRUFiles", new string[0]));
        }

        /// <summary>
        /// Subfolder of AppConfig.DataRootPath for the pages' files (thumbnails, snapshots, imported
        /// pictures, video frames); created when missing.
        /// </summary>
        public string PageDocuFileSubFolder
        {
            get
            {
                Directory.CreateDirectory(Path.Combine(AppConfig.DataRootPath, "Pages"));
                return "Pages";
            }
        }

        /// <summary>
        /// Recently used document files, newest first, kept in HKCU\AppConfig.RegRootKey.
        /// </summary>
        public List<string> MRUFiles { get; private set; }

        #region Pages
        /// <summary>
        /// Adds a page holding the board's XAML and a thumbnail of it at the end, selects it and
        /// returns it.
        /// </summary>
        public ScheduleListItem AddNewCanvas(DrawingCanvas can)
        {
            ScheduleListItem sli = AddEmptyPage();
            SaveCanvas(sli, can);
            Select(sli);
            return sli;
        }

        /// <summary>
        /// Stores the board's XAML in the page and makes its thumbnail again.
        /// </summary>
        public void SaveCanvas(ScheduleListItem sli, DrawingCanvas can)
        {
            // The picture is taken first: PrepareToSave empties the board's document viewers.
            BitmapSource picture = RenderBoard(can);
            Dictionary<DocumentViewer, IDocumentPaginatorSource> documents = can.Children.OfType<DocumentViewer>().ToDictionary(v => v, v => v.Document);
            can.PrepareToSave();
            sli.XamlCanvas = XamlWriter.Save(can);
            // A board saved in place stays on show, so its viewers get their documents back and its webcams their presenters.
            foreach (KeyValuePair<DocumentViewer, IDocumentPaginatorSource> d in documents)
                d.Key.Document = d.Value;
            foreach (ToolbarControlLibrary.VideoCapureUC v in can.Children.OfType<ToolbarControlLibrary.VideoCapureUC>())
                v.RestorePresenter();
            sli.IconPath = MakeThumbnail(picture);
        }

        /// <summary>
        /// Adds an empty page at the end and goes to it. A board in a page is saved into it by the page
        /// change (the main window's PageChanged saves the board it leaves); a board with no page
        /// first becomes a new page.
        /// </summary>
        public void SaveAndAddNewPageAndGo(ScheduleListItem sli, DrawingCanvas can)
        {
            if (sli == null)
                AddNewCanvas(can);

            GoToPage(AddEmptyPage());
        }

        public void GoPrevPage(ScheduleListItem sli)
        {
            int index = PageIndex(sli);
            if (index > 0)
                GoToPage((ScheduleListItem)spPages.Children[index - 1]);
        }

        public void GoNextPage(ScheduleListItem sli)
        {
            int index = PageIndex(sli);
            if (index + 1 < spPages.Children.Count)
                GoToPage((ScheduleListItem)spPages.Children[index + 1]);
        }

        public bool CanGoPrevPage()
        {
            return PageIndex(null) > 0;
        }

        public bool CanGoNextPage()
        {
            return PageIndex(null) + 1 < spPages.Children.Count;
        }

        public void ScrollToItem(ScheduleListItem sli)
        {
            sli.BringIntoView();
        }

        /// <summary>
        /// Adds a page at the end; a page with board XAML gets a thumbnail made from it, an empty page
        /// (null XAML) gets none.
        /// </summary>
        private ScheduleListItem AddPage(string pageName, DateTime createTime, string xaml)
        {
            ScheduleListItem sli = new ScheduleListItem();
            sli.PageName = pageName;
            sli.CreateTime = createTime;
            sli.XamlCanvas = xaml;
            if (xaml != null)
                sli.IconPath = MakeThumbnail(RenderBoard(LoadBoard(xaml)));
            sli.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(sli_PreviewMouseLeftButtonDown);
            spPages.Children.Add(sli);
            // The template is built now so that IsSelected can mark the item before it is shown.
            sli.ApplyTemplate();
            // The picture's box keeps its height when the live board (btnUseVisualBrush) takes the
            // picture's place: the board's brush is drawn in that box.
            sli.imgIcon.Height = 90;
            return sli;
        }

        /// <summary>
        /// An empty page at the end, named by its number.
        /// </summary>
        private ScheduleListItem AddEmptyPage()
        {
            return AddPage("Page " + (spPages.Children.Count + 1), DateTime.Now, null);
        }

        void sli_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Picking the page already shown does not load it again over unsaved strokes.
            if (sender != mSelected)
                GoToPage((ScheduleListItem)sender);
        }

        private void Select(ScheduleListItem sli)
        {
            foreach (ScheduleListItem item in spPages.Children)
                item.IsSelected = (item == sli);
            mSelected = sli;
        }

        private void GoToPage(ScheduleListItem sli)
        {
            Select(sli);
            if (PageChanged != null)
                PageChanged(sli);
        }

        /// <summary>
        /// Index of the given page, or of the selected page when the given one is null or not listed;
        /// -1 when neither is.
        /// </summary>
        private int PageIndex(ScheduleListItem sli)
        {
            int index = (sli == null) ? -1 : spPages.Children.IndexOf(sli);
            if (index < 0 && mSelected != null)
                index = spPages.Children.IndexOf(mSelected);
            return index;
        }
        #endregion

        #region Boards and pictures
        /// <summary>
        /// The board of a page's XAML, for the pictures and for the main window (CopyDesign); an empty
        /// board for an empty page or XAML that does not load or is refused (CheckBoardXaml).
        /// </summary>
        internal static DrawingCanvas LoadBoard(string xaml)
        {
            if (xaml == null)
                return new DrawingCanvas();
            try
            {
                CheckBoardXaml(xaml);
                return XamlReader.Load(XmlReader.Create(new StringReader(xaml))) as DrawingCanvas;
            }
            catch (XamlParseException)
            {
                return new DrawingCanvas();
            }
        }

        /// <summary>
        /// What a board's XAML may make: the types of WPF, of mscorlib and of the board itself
        /// (EduPen7 and the control library).
        /// </summary>
        private static readonly System.Reflection.Assembly[] BoardAssemblies =
        {
            typeof(object).Assembly, typeof(System.Xaml.XamlType).Assembly, typeof(DependencyObject).Assembly,
            typeof(UIElement).Assembly, typeof(FrameworkElement).Assembly, typeof(DrawingCanvas).Assembly,
            typeof(ToolbarControlLibrary.VideoCapureUC).Assembly
        };

        /// <summary>
        /// A page's XAML comes from a document file, which may come from elsewhere: it is read before
        /// it is loaded, and XAML that makes a type outside BoardAssemblies, a data provider (which
        /// calls methods), a resource dictionary from another file, or an object through a
        /// constructor or factory method it names (x:Arguments, x:FactoryMethod) throws
        /// XamlParseException, as XAML that does not load.
        /// </summary>
        private static void CheckBoardXaml(string xaml)
        {
            try
            {
                System.Xaml.XamlXmlReader reader = new System.Xaml.XamlXmlReader(XmlReader.Create(new StringReader(xaml)), XamlReader.GetWpfSchemaContext());
                while (reader.Read())
                {
                    Type type = (reader.NodeType == System.Xaml.XamlNodeType.StartObject) ? reader.Type.UnderlyingType : null;
                    System.Xaml.XamlMember member = (reader.NodeType == System.Xaml.XamlNodeType.StartMember) ? reader.Member : null;
                    if ((reader.NodeType == System.Xaml.XamlNodeType.StartObject
                            && (type == null || !BoardAssemblies.Contains(type.Assembly) || typeof(System.Windows.Data.DataSourceProvider).IsAssignableFrom(type)))
                        || (member != null && (member == System.Xaml.XamlLanguage.Arguments || member == System.Xaml.XamlLanguage.FactoryMethod
                            || (member.Name == "Source" && member.DeclaringType != null && typeof(ResourceDictionary).IsAssignableFrom(member.DeclaringType.UnderlyingType)))))
                        throw new XamlParseException("Not a board: " + (member != null ? member.Name : reader.Type.Name));
                }
            }
            catch (System.Xaml.XamlException e)
            {
                throw new XamlParseException(e.Message, e);
            }
            catch (XmlException e)
            {
                throw new XamlParseException(e.Message, e);
            }
        }

        /// <summary>
        /// The board drawn on white at its own size (Width, Height: a board loaded while the desktop
        /// mode hides it has no ActualWidth), one pixel a unit. A board outside the window is laid out
        /// first.
        /// </summary>
        internal static BitmapSource RenderBoard(DrawingCanvas board)
        {
            Size size = new Size(board.Width, board.Height);
            if (VisualTreeHelper.GetParent(board) == null)
            {
                board.Measure(size);
                board.Arrange(new Rect(size));
            }
            return RenderOnPaper(board, size, 1);
        }

        /// <summary>
        /// Draws the visual's area (0, 0, size) on white into a bitmap, scaled by scale. A VisualBrush
        /// is used so that the visual's place in its window does not shift the picture.
        /// </summary>
        private static BitmapSource RenderOnPaper(Visual visual, Size size, double scale)
        {
            VisualBrush brush = new VisualBrush(visual);
            brush.ViewboxUnits = BrushMappingMode.Absolute;
            brush.Viewbox = new Rect(size);

            DrawingVisual paper = new DrawingVisual();
            using (DrawingContext dc = paper.RenderOpen())
            {
                dc.DrawRectangle(Brushes.White, null, new Rect(size));
                dc.DrawRectangle(brush, null, new Rect(size));
            }

            RenderTargetBitmap picture = new RenderTargetBitmap((int)(size.Width * scale), (int)(size.Height * scale),
                                                                96 * scale, 96 * scale, PixelFormats.Pbgra32);
            picture.Render(paper);
            return picture;
        }

        private string MakeThumbnail(BitmapSource picture)
        {
            double scale = (double)ThumbnailWidth / picture.PixelWidth;
            return SavePng(new TransformedBitmap(picture, new ScaleTransform(scale, scale)), "thumb_");
        }

        /// <summary>
        /// Saves the picture as a PNG file of a new name in the pages' subfolder and returns its path.
        /// Names are never reused, since WPF keeps images it loaded by their path.
        /// </summary>
        private string SavePng(BitmapSource picture, string prefix)
        {
            string path = Path.Combine(AppConfig.DataRootPath, PageDocuFileSubFolder, prefix + Guid.NewGuid().ToString("N") + ".png");
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(picture));
            using (FileStream stream = File.Create(path))
                encoder.Save(stream);
            return path;
        }
        #endregion

        #region Document files
        /// <summary>
        /// Opens a document file in place of the listed pages and goes to its first page.
        /// </summary>
        public void OpenDocuFile(string path)
        {
            XDocument doc;
            try
            {
                doc = XDocument.Load(path);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            spPages.Children.Clear();
            mSelected = null;
            foreach (XElement page in doc.Root.Elements("Page"))
                AddPage((string)page.Attribute("Name"), (DateTime)page.Attribute("CreateTime"), page.IsEmpty ? null : page.Value);

            mDocuFilePath = path;
            AddToMRU(path);

            // A document with no page (a new one) gets one empty page, so the board always has its page.
            if (spPages.Children.Count == 0)
                AddEmptyPage();
            GoToPage((ScheduleListItem)spPages.Children[0]);
        }

        /// <summary>
        /// Writes every page to the open document file; with none open yet, asks for its name first.
        /// </summary>
        public void SaveToFile()
        {
            string path = mDocuFilePath;
            if (path == null)
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.DefaultExt = ".ep7";
                dialog.Filter = DocuFileFilter;
                if (dialog.ShowDialog() != true)
                    return;
                path = dialog.FileName;
            }
            SaveToFile(path);
        }

        /// <summary>
        /// Writes every page to the given file, which becomes the open document ("save as").
        /// </summary>
        public void SaveToFile(string path)
        {
            mDocuFilePath = path;
            XElement root = new XElement("EduPen7Document");
            foreach (ScheduleListItem sli in spPages.Children)
            {
                // An empty page (no board saved yet) is written as an empty element.
                root.Add(new XElement("Page",
                                      new XAttribute("Name", sli.PageName ?? ""),
                                      new XAttribute("CreateTime", sli.CreateTime),
                                      sli.XamlCanvas));
            }
            new XDocument(root).Save(path);

            AddToMRU(path);
        }

        public void OpenLastFile()
        {
            if (MRUFiles.Count > 0)
                OpenDocuFile(MRUFiles[0]);
        }

        private void AddToMRU(string path)
        {
            MRUFiles.RemoveAll(p => string.Equals(p, path, StringComparison.OrdinalIgnoreCase));
            MRUFiles.Insert(0, path);
            if (MRUFiles.Count > MaxMRUFiles)
                MRUFiles.RemoveRange(MaxMRUFiles, MRUFiles.Count - MaxMRUFiles);

            using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(AppConfig.RegRootKey))
                regKey.SetValue("MRUFiles", MRUFiles.ToArray(), RegistryValueKind.MultiString);
        }
        #endregion

        #region Import
        /// <summary>
        /// Adds one page per page of an XPS document, the page's picture as the board's background,
        /// and goes to the first one. hwp, doc and ppt documents are first printed to XPS by the
        /// application that owns them. Returns false for any other file, and when the owning
        /// application cannot print it (it says why).
        /// </summary>
        public bool ImportDocFile(string path)
        {
            if (!File.Exists(path))
                return false;
            bool isXps = string.Equals(Path.GetExtension(path), ".xps", StringComparison.OrdinalIgnoreCase);
            if (!isXps && DocumentHost.OwnerOf(path) == null)
                return false;

            ScheduleListItem first = null;
            if (PageImporting != null)
                PageImporting(true);
            try
            {
                string xpsPath = path;
                if (!isXps)
                {
                    xpsPath = Path.Combine(AppConfig.DataRootPath, PageDocuFileSubFolder, "print_" + Guid.NewGuid().ToString("N") + ".xps");
                    DocumentHost.PrintToXps(path, xpsPath);
                }
                first = ImportXps(xpsPath, Path.GetFileNameWithoutExtension(path));
            }
            catch (COMException ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (PageImporting != null)
                    PageImporting(false);
            }

            if (first == null)
                return false;
            GoToPage(first);
            return true;
        }

        /// <summary>
        /// Adds the XPS document's pages and returns the first one added (null when it has none).
        /// Each page is drawn as large as fits a new board and kept as a PNG file.
        /// </summary>
        private ScheduleListItem ImportXps(string xpsPath, string docName)
        {
            ScheduleListItem first = null;
            using (XpsDocument xps = new XpsDocument(xpsPath, FileAccess.Read))
            {
                DocumentPaginator paginator = xps.GetFixedDocumentSequence().DocumentPaginator;
                paginator.ComputePageCount();
                for (int i = 0; i < paginator.PageCount; i++)
                {
                    DocumentPage page = paginator.GetPage(i);
                    DrawingCanvas board = new DrawingCanvas();
                    double scale = Math.Min(board.Width / page.Size.Width, board.Height / page.Size.Height);

                    ImageBrush background = new ImageBrush(new BitmapImage(new Uri(SavePng(RenderOnPaper(page.Visual, page.Size, scale), "xps_"))));
                    background.Stretch = Stretch.Uniform;
                    board.Background = background;

                    ScheduleListItem sli = AddPage(docName + " " + (i + 1), DateTime.Now, null);
                    SaveCanvas(sli, board);
                    if (first == null)
                        first = sli;
                }
            }
            return first;
        }
        #endregion

        #region Export and print
        public void ExportToJpeg()
        {
            ExportImages("JPEG Image (*.jpg)|*.jpg", ".jpg", () => new JpegBitmapEncoder());
        }

        public void ExportToPng()
        {
            ExportImages("PNG Image (*.png)|*.png", ".png", () => new PngBitmapEncoder());
        }

        public void ExportToGif()
        {
            ExportImages("GIF Image (*.gif)|*.gif", ".gif", () => new GifBitmapEncoder());
        }

        public void ExportToBmp()
        {
            ExportImages("BMP Image (*.bmp)|*.bmp", ".bmp", () => new BmpBitmapEncoder());
        }

        public void ExportToTiff()
        {
            ExportImages("TIFF Image (*.tif)|*.tif", ".tif", () => new TiffBitmapEncoder());
        }

        /// <summary>
        /// All pages as one XPS document, a picture of each board a page.
        /// </summary>
        public void ExportToXps()
        {
            string path = AskSavePath("XPS Document (*.xps)|*.xps", ".xps");
            if (path == null)
                return;

            // An XPS package opened on an existing file would keep that file's parts.
            File.Delete(path);
            using (XpsDocument xps = new XpsDocument(path, FileAccess.ReadWrite))
                XpsDocument.CreateXpsDocumentWriter(xps).Write(BuildFixedDocument(null));
        }

        /// <summary>
        /// All pages as one PDF document, a picture of each board a page, through PDFsharp.
        /// </summary>
        public void ExportToPdf()
        {
            string path = AskSavePath("PDF Document (*.pdf)|*.pdf", ".pdf");
            if (path == null)
                return;

            using (PdfDocument pdf = new PdfDocument())
            {
                foreach (ScheduleListItem sli in spPages.Children)
                {
                    BitmapSource picture = RenderBoard(LoadBoard(sli.XamlCanvas));
                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(picture));
                    MemoryStream stream = new MemoryStream();
                    encoder.Save(stream);
                    stream.Position = 0;

                    // 96 board units an inch, 72 PDF points an inch.
                    PdfPage page = pdf.AddPage();
                    page.Width = XUnit.FromPoint(picture.Width * 72 / 96);
                    page.Height = XUnit.FromPoint(picture.Height * 72 / 96);
                    using (XGraphics gfx = XGraphics.FromPdfPage(page))
                        gfx.DrawImage(XImage.FromStream(stream), 0, 0, page.Width.Point, page.Height.Point);
                }
                pdf.Save(path);
            }
        }

        /// <summary>
        /// Prints every page on the printer chosen in a PrintDialog, each board fitted to the
        /// printable area.
        /// </summary>
        public void PrintPages()
        {
            PrintDialog dialog = new PrintDialog();
            if (dialog.ShowDialog() != true)
                return;
            FixedDocument doc = BuildFixedDocument(new Size(dialog.PrintableAreaWidth, dialog.PrintableAreaHeight));
            dialog.PrintDocument(doc.DocumentPaginator, "EduPen7 pages");
        }

        /// <summary>
        /// One image file a page: the chosen name for a single page, name_1, name_2, ... for more.
        /// </summary>
        private void ExportImages(string filter, string ext, Func<BitmapEncoder> newEncoder)
        {
            string path = AskSavePath(filter, ext);
            if (path == null)
                return;

            int count = spPages.Children.Count;
            for (int i = 0; i < count; i++)
            {
                BitmapEncoder encoder = newEncoder();
                encoder.Frames.Add(BitmapFrame.Create(RenderBoard(LoadBoard(((ScheduleListItem)spPages.Children[i]).XamlCanvas))));
                string file = (count == 1) ? path
                    : Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_" + (i + 1) + Path.GetExtension(path));
                using (FileStream stream = File.Create(file))
                    encoder.Save(stream);
            }
        }

        /// <summary>
        /// A fixed document of the pages' pictures; each page of the given size (the board's own size
        /// when null) with the picture fitted in it.
        /// </summary>
        private FixedDocument BuildFixedDocument(Size? pageSize)
        {
            FixedDocument doc = new FixedDocument();
            foreach (ScheduleListItem sli in spPages.Children)
            {
                BitmapSource picture = RenderBoard(LoadBoard(sli.XamlCanvas));
                Size size = pageSize ?? new Size(picture.Width, picture.Height);

                Image image = new Image();
                image.Source = picture;
                image.Stretch = Stretch.Uniform;
                image.Width = size.Width;
                image.Height = size.Height;

                FixedPage page = new FixedPage();
                page.Width = size.Width;
                page.Height = size.Height;
                page.Children.Add(image);
                page.Measure(size);
                page.Arrange(new Rect(size));

                PageContent content = new PageContent();
                ((IAddChild)content).AddChild(page);
                doc.Pages.Add(content);
            }
            return doc;
        }

        /// <summary>
        /// Asks where to write an export; null when cancelled or when there is no page.
        /// </summary>
        private string AskSavePath(string filter, string ext)
        {
            if (spPages.Children.Count == 0)
                return null;
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.DefaultExt = ext;
            dialog.Filter = filter;
            return (dialog.ShowDialog() == true) ? dialog.FileName : null;
        }
        #endregion
    }
}
