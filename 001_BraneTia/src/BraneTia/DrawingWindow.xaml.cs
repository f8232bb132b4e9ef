/*
 * The window hosts the drawing board, its toolbars, a property grid and a page explorer. The
 * constructor wires the load, size, touch, selection and page-explorer events, and it adds further
 * items to the Export menu. Touch handlers move the main toolbar to the pointer on a four-finger
 * touch, or on three quick releases while two fingers are reported. The board's selection handlers
 * copy the selected item's bounds into the property grid's "Rect" row and set the modified flag.
 * The commands open the settings window, switch always-on-top and set the board's background
 * picture, and a tree walk turns tool tips on or off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;

using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Printing;
using Localization;
using WpfPropertyGrid;
using WPFTaskbarNotifier;
using ToolbarControlLibrary;
using System.Windows.Threading;

using System.Diagnostics;
using Fluent;

namespace BraneTia
{
    /// <summary>
    /// 페이지(스케줄) 저장 알림
    /// </summary>
    public delegate void SaveScheduleHandler(ScheduleListItem sli);

    /// <summary>
    /// DrawingWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DrawingWindow : System.Windows.Window
    {
        #region Properties

        // 윈도우 메시지 등록에 필요한 RegisterWindowMessage Win32 API
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern uint RegisterWindowMessage(string lpString);
        static uint wkbdMsg = 0;
        static uint tabletMsg = 0;

        /// <summary>
        /// Set on every TouchDown, in this window's coordinates.
        /// </summary>
        private Point FirstTouchPoint;
        /// <summary>
        /// The point count of the latest application-wide touch frame. DrawingWindow_TouchUp reads
        /// it to tell a two-finger release.
        /// </summary>
        private int CurrentTouchPoints;

        private Brush origContentBgBrush;
        private DrawingCanvas mainBoard;
        
        private Image mTargetIcon;

        DispatcherTimer prepareToCloseTimer;
        private int aniTimerCount;

        /// <summary>
        /// The constructor with no arguments starts in DESIGN.
        /// </summary>
        public enum DESIGNER_MODE
        {
            DESIGN = 0,
            ANIMATION,
            RECORDING
        }

        /// <summary>
        /// The constructor fills the array once. ThemeColors hands out this same array, so a caller
        /// that changes an element changes the colors every other reader sees.
        /// </summary>
        private Color[] themeColors = { 
						Colors.Red,
						Colors.Green,
						Colors.Blue,
                        Colors.White,
                        Colors.Black,
                        Colors.Purple,
                        Colors.Aqua,
                        Colors.Azure,
                        Colors.BlueViolet,
                        Colors.Crimson,
                      
                   };

        public Color[] ThemeColors
        {
            get { return themeColors; }
        }

        DesignerItem demoLogo;

        private DispatcherTimer aniTimer = new DispatcherTimer();
        public SaveScheduleHandler SaveScheduleEvt;
        private double moveDx = 10, moveDy = 10;
        private int repeatInterval = 10;
        private List<DrawingCanvas> mDCans = new List<DrawingCanvas>();
        private DispatcherTimer repeatTimer;
        private DrawingCanvas curDcan;
        private Color[] mSubBoardColor = { Colors.LightBlue, Colors.LightCoral, Colors.LightGray, Colors.DarkMagenta, Colors.DarkViolet };

        private MyBrushTypes prevBrushType;
        private Rectangle rcPenBrushSelected;

        private double curStrokeWidth = 1;

        // 판서모드가 언제 활성화되는지를 나타내는 enum 값
        // 자유양식 문서 등이 제공되면 ZOOM 을 제공해야 할 때가 있을텐데
        // 이럴 때는 DESKTOP 으로 설정된다.
        // 판서모드 초기값은 DESKTOP
        MYBOARD_MODE mMyboardMode = MYBOARD_MODE.DESKTOP;

        System.Windows.Media.Color MyboardBgColor = System.Windows.Media.Colors.Transparent;

        /// <summary>
        /// Read once, when the window is constructed; a later change to AppConfig.RegRootKey is not
        /// seen here.
        /// </summary>
        string strRootKey = AppConfig.RegRootKey;

        private double floatingWidth = 92;

        private int mPenBrushPaletteIndex = -1;

        /// <summary>
        /// Armed elsewhere. canvas_SelectionChanged treats the next selection change as an erase
        /// request and then sets this back to false, whether the user answers OK or Cancel.
        /// </summary>
        bool IsRegionEraser = false;

        private DispatcherTimer snapshotTimer;
        private bool IsPageSnapshot = false;
        /// <summary>
        /// Passed to pageExplorer.SaveAndAddNewPageAndGo when a background pick must go on a new
        /// page.
        /// </summary>
        public ScheduleListItem CurSli = null;

        private Process mRecordProc;

        public DESIGNER_MODE DesignerMode { get; set; }

        // 페이지 탐색기
        PageExplorerWindow pageExplorer = new PageExplorerWindow();

        // 이미지를 인쇄하기 위한 개체
        System.Windows.Controls.PrintDialog pdlg;
        DispatcherTimer printTimer = new DispatcherTimer();
        PrintCapabilities capabilities;       // printer capabilities 를 얻기 위한 객체
        DrawingVisual printVisual;            // 프린터 객체에 그려줄 이미지 가시화 객체 

        System.Windows.Controls.InkCanvasEditingMode mOldEditingMode = System.Windows.Controls.InkCanvasEditingMode.Ink;

        #region 디자인 타임 아이템 크기조정 제어용 변수들
        private double resizeStartPointWidth = 0;
        private double resizeStartPointHeight = 0;
        private double origX = 0;
        private double origY = 0;
        private Point origMousePos;
        #endregion

        private MediaPlayWindow mMediaPlayerWindow;

        /// <summary>
        /// Created on first use in cmdbShowConfigWindow_Executed and reused after that.
        /// </summary>
        private ConfigWindow mCfgWindow;

        /// <summary>
        /// Created on first use in cmdbChangeBoardBgImage_Executed and reused for every later pick.
        /// </summary>
        private ImageConfigWindow mImgSelectWindow;
        public delegate void delegateRecordBtnUncheck();
        /// <summary>
        /// Bound to RecordBtnUncheckHandlerCB in the constructor.
        /// </summary>
        private delegateRecordBtnUncheck RecordBtnUncheckHandler;

        private iOnFtpForm ftpForm;

        private Point? dragStartPoint;
        private Point dragStartOffset;
        private double relScrollX;
        private double relScrollY;

        #endregion

        #region 생성자
        public DrawingWindow()
        {
            String pageExplorerFilesPath = AppConfig.DataRootPath + "\\" + pageExplorer.PageDocuFileSubFolder;
          
            this.DesignerMode = DESIGNER_MODE.DESIGN;
            // The lines below reach named elements such as propertyGrid1, LayoutRoot, miExports,
            // btnFtp and btnRecord. Those fields are only set once InitializeComponent has run, so
            // the wiring must stay after this call.
            this.InitializeComponent();

            this.Loaded += new RoutedEventHandler(DiagramDesigner_Loaded);
            this.Unloaded += new RoutedEventHandler(DrawingWindow_Unloaded);
            this.propertyGrid1.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid1_PropertyValueChanged);

            // pageExplorer 관련 초기화
            pageExplorer.PageImporting += new PageExplorerWindow.PageImportHandler(pageExplorer_PageImporting);
            // The explorer reports page changes back to this window through
            // pageExplorer_PageChanged.
            pageExplorer.PageChanged += new PageExplorerWindow.PageChangedHandler(pageExplorer_PageChanged);
            // When the explorer closes, its toolbar toggle is unchecked so the two stay in step.
            pageExplorer.Closed += new EventHandler(pageExplorer_Closed);

            // Each resize places the main toolbar at the window's bottom edge again.
            this.SizeChanged += new SizeChangedEventHandler(DrawingWindow_SizeChanged);
            this.LayoutRoot.MouseMove += new MouseEventHandler(LayoutRoot_MouseMove);

            // The Export menu's other formats; the view holds JPEG, XPS and Printer only.
            string[] exportHeaders = { "PNG images", "GIF images", "BMP images", "TIFF images", "PDF document" };
            // The handlers are paired with exportHeaders by index, so both arrays must keep the
            // same order. The loop runs to exportHeaders.Length, so a shorter handler array throws
            // IndexOutOfRangeException, and extra handlers are never attached.
            RoutedEventHandler[] exportHandlers = { miExportToPng_Click, miExportToGif_Click, miExportToBmp_Click, miExportToTiff_Click, miExportToPdf_Click };
            for (int i = 0; i < exportHeaders.Length; i++)
            {
                System.Windows.Controls.MenuItem miExport = new System.Windows.Controls.MenuItem { Header = exportHeaders[i] };
                miExport.Click += exportHandlers[i];
                this.miExports.Items.Add(miExport);
            }

            RecordBtnUncheckHandler = new delegateRecordBtnUncheck(RecordBtnUncheckHandlerCB);
            // Touch.FrameReported is a static event that reports every touch frame of the
            // application, not just those over this window. Its handler keeps CurrentTouchPoints
            // current for the TouchUp gesture.
            Touch.FrameReported += new TouchFrameEventHandler(Touch_FrameReported);
            this.TouchDown += new EventHandler<TouchEventArgs>(DrawingWindow_TouchDown);
            this.TouchUp += new EventHandler<TouchEventArgs>(DrawingWindow_TouchUp);

            // cmdbAlwaysTopMost_Executed later changes this setting and Topmost together.
            this.Topmost = AppConfig.AlwaysTopMost;
            if (!AppConfig.UseFtp)
            {
                btnFtp.Visibility = System.Windows.Visibility.Collapsed;
            }
            if (AppConfig.HideRecordButton)
            {
                btnRecord.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        #region 페이지 URL 탐색기 관련

        /// <summary>
        /// The page buttons stay disabled while an import runs. If btnMode is checked, it is
        /// unchecked when the import begins.
        /// </summary>
        void pageExplorer_PageImporting(bool IsImporting)
        {
            btnNewPage.IsEnabled = !IsImporting;
            btnPrevPage.IsEnabled = !IsImporting;
            btnNextPage.IsEnabled = !IsImporting;
            
            if (IsImporting)
            {
                if ( btnMode.IsChecked.Value)
                {
                    btnMode.IsChecked = false;
                }
            }
        }

        #endregion

        private void TestCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void TestExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            System.Windows.MessageBox.Show("belroVik");
            e.Handled = true;
        }

        /// <summary>
        /// Three releases while two touch points are reported move the toolbar, provided each
        /// release comes within 1000 ms of the one before. For example, releases at 0, 600 and 1300
        /// ms: the second is 600 ms after the first and is kept, and the third is 700 ms after the
        /// second, so the toolbar moves and the list is emptied.
        /// </summary>
        private void DrawingWindow_TouchUp(object sender, TouchEventArgs e)
        {
            // With MaxTouchPoints at 2 or less, the gesture is switched off. It needs at least 3.
            if (AppConfig.MaxTouchPoints <= 2) return;

            TouchPoint tp = e.GetTouchPoint(null);
            if (CurrentTouchPoints == 2)
            {
                // The first qualifying release only records its time.
                if (mTouchSequencePoints.Count == 0)
                {
                    mTouchSequencePoints.Add(System.DateTime.Now);
                    return;
                }
                if (mTouchSequencePoints.Count == 1)
                {
                    DateTime time = System.DateTime.Now;
                    TimeSpan span = time.Subtract(mTouchSequencePoints[0]);
                    // A second release that comes 1000 ms or more after the first is not kept. The
                    // list is emptied, so the next release counts as a new first release.
                    if (span.TotalMilliseconds < 1000)
                    {
                        mTouchSequencePoints.Add(time);
                        return;
                    }
                    else
                    {
                        mTouchSequencePoints.Clear();
                        return;
                    }
                }
                if (mTouchSequencePoints.Count == 2)
                {
                    DateTime time = System.DateTime.Now;
                    // The third release is timed from the second, not from the first, so the whole
                    // gesture can take up to two seconds.
                    TimeSpan span = time.Subtract(mTouchSequencePoints[1]);
                    if (span.TotalMilliseconds < 1000)
                    {
                        PositionMainToolbarToMouse();
                    }
                    // The list is emptied whether the toolbar moved or not, so a slow third
                    // release starts the count again.
                    mTouchSequencePoints.Clear();
                }

 
            }



        }

        /// <summary>
        /// Holds at most two release times. DrawingWindow_TouchUp clears it on the third release or
        /// when a release comes too late.
        /// </summary>
        private List<DateTime> mTouchSequencePoints = new List<DateTime>();
        private void DrawingWindow_TouchDown(object sender, TouchEventArgs e)
        {
            FirstTouchPoint = e.GetTouchPoint(this).Position;

               
        }

        private void Touch_FrameReported(object sender, TouchFrameEventArgs e)
        {

            TouchPointCollection tpc = e.GetTouchPoints(null);
            TouchPoint primary = e.GetPrimaryTouchPoint(null);
            // Kept in a field because the TouchUp event carries only one point and not the count.
            CurrentTouchPoints = tpc.Count;
            if (AppConfig.MaxTouchPoints >= 4 && tpc.Count >= 4)
            {
                // The move happens only when the last point of the frame has just come down.
                // Frames where four or more fingers are only moving or resting do not move the
                // toolbar again and again.
                if (tpc[tpc.Count - 1].Action == TouchAction.Down)
                    PositionMainToolbarToMouse();
            }


        }
        #endregion

        #region 메인 윈도우 크기변경 처리
        /// <summary>
        /// The toolbar's top is the window height minus the toolbar band. For example, at a height
        /// of 768 with a floating toolbar, top = 768 - 59 = 709. With a docked toolbar whose
        /// ActualHeight is 40, the band is 47 and top = 721.
        /// </summary>
        private void DrawingWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double tbarHeight = 59;
            if (!RegistryMainToolBarIsFloating)
                tbarHeight = tbarMain.ActualHeight + 7;
            
            // LayoutRoot takes the window's new size, so the toolbar position below is measured
            // against the full window.
            LayoutRoot.Width = e.NewSize.Width;
            LayoutRoot.Height = e.NewSize.Height;
            
            double top = e.NewSize.Height - tbarHeight;

            Canvas.SetLeft(tbarMain, 0);
            Canvas.SetTop(tbarMain, top);
        }
        #endregion

        #region inkCanvas 판서 개체 이벤트 처리
        private void canvas_SelectionMoving(object sender, InkCanvasSelectionEditingEventArgs e)
        {
            if (this.propertyGrid1.SelectedObject == null)
                return;
            // The grid row is found by its display name. If the selected object has no "Rect" row,
            // only the modified flag is set.
            PropertyItem pi = this.propertyGrid1.Properties.Where(property => property.DisplayName == "Rect").FirstOrDefault();

            if (pi != null)
            {
                DrawingCanvas dsc = (DrawingCanvas)sender;
                ReadOnlyCollection<UIElement> c = dsc.GetSelectedElements();
                if (c.Count > 0)
                {
                    var proxy = (DrawingItemProxy)this.propertyGrid1.SelectedObject;
                    // Only the first selected element is compared. The grid is updated only when
                    // that element is the item the grid is showing, so it never shows the bounds
                    // of a different item.
                    if (c[0].Equals(proxy.component))
                    {
                        // The row gets the proxy's bounds as text, in the format of Rect.ToString.
                        pi.SetValue(proxy.RectBounds.ToString());
                    }
                }
            }
            // The flag is set on this.canvas, whichever board raised the event.
            if (!this.canvas.IsModified)
            {
                this.canvas.IsModified = true;
            }
        }

        /// <summary>
        /// Works like canvas_SelectionMoving, for each step of a resize drag.
        /// </summary>
        private void canvas_SelectionResizing(object sender, InkCanvasSelectionEditingEventArgs e)
        {
            if (this.propertyGrid1.SelectedObject == null)
                return;
            PropertyItem pi = this.propertyGrid1.Properties.Where(property => property.DisplayName == "Rect").FirstOrDefault();

            if (pi != null)
            {
                DrawingCanvas dsc = (DrawingCanvas)sender;
                ReadOnlyCollection<UIElement> c = dsc.GetSelectedElements();
                if (c.Count > 0)
                {
                    var proxy = (DrawingItemProxy)this.propertyGrid1.SelectedObject;
                    if (c[0].Equals(proxy.component))
                    {
                        pi.SetValue(proxy.RectBounds.ToString());
                    }
                }
            }
            if (!this.canvas.IsModified)
            {
                this.canvas.IsModified = true;
            }
        }

        /// <summary>
        /// Works like canvas_SelectionMoving, once when a resize ends.
        /// </summary>
        private void canvas_SelectionResized(object sender, EventArgs e)
        {
            if (this.propertyGrid1.SelectedObject == null)
                return;
            PropertyItem pi = this.propertyGrid1.Properties.Where(property => property.DisplayName == "Rect").FirstOrDefault();

            if (pi != null)
            {
                DrawingCanvas dsc = (DrawingCanvas)sender;
                ReadOnlyCollection<UIElement> c = dsc.GetSelectedElements();
                if (c.Count > 0)
                {
                    var proxy = (DrawingItemProxy)this.propertyGrid1.SelectedObject;
                    if (c[0].Equals(proxy.component))
                    {
                        pi.SetValue(proxy.RectBounds.ToString());
                    }
                }
            }
            if (!this.canvas.IsModified)
            {
                this.canvas.IsModified = true;
            }
        }

        /// <summary>
        /// Works like canvas_SelectionMoving, once when a move ends.
        /// </summary>
        private void canvas_SelectionMoved(object sender, EventArgs e)
        {
            if (this.propertyGrid1.SelectedObject == null)
                return;
            PropertyItem pi = this.propertyGrid1.Properties.Where(property => property.DisplayName == "Rect").FirstOrDefault();

            if (pi != null)
            {
                DrawingCanvas dsc = (DrawingCanvas)sender;
                ReadOnlyCollection<UIElement> c = dsc.GetSelectedElements();
                if (c.Count > 0)
                {
                    var proxy = (DrawingItemProxy)this.propertyGrid1.SelectedObject;
                    if (c[0].Equals(proxy.component))
                    {
                        pi.SetValue(proxy.RectBounds.ToString());
                    }
                }
            }
            if (!this.canvas.IsModified)
            {
                this.canvas.IsModified = true;
            }
        }


        /// <summary>
        /// While region-erase mode is armed, the next selection change is taken as the region to
        /// erase instead of a selection to edit. The mode is disarmed whether the user confirms or
        /// cancels, so one armed erase handles one selection. The board whose selection changes
        /// becomes the current board, which the edit commands act on.
        /// </summary>
        private void canvas_SelectionChanged(object sender, EventArgs e)
        {
            // Set before the erase check, so the erase removes the selection of the board that
            // raised the event.
            this.curDcan = (DrawingCanvas)sender;
            
            if (IsRegionEraser)
            {
                String msg = (String)LocalizationManager.LocalizationProvider.GetValue("Request.AlartEraseSelectionMsg");
                String title = (String)LocalizationManager.LocalizationProvider.GetValue("DefApply");
                var answer = System.Windows.MessageBox.Show(msg, title, MessageBoxButton.OKCancel);
                if ( answer == MessageBoxResult.OK)
                {
                    this.curDcan.RemoveSelectedItem();
                }
                IsRegionEraser = false;
                return;
            }

            // With no adorned item selected, the grid shows the board itself, and the pen controls
            // are refreshed from the board's drawing attributes.
            if (DrawingItemAdorner.SelectedItems.Count == 0)
            {
                propertyGrid1.SelectedObject = new DrawingCanvasItemProxy(curDcan);
                InitUIFromDrawingAttributes();
            }
            else
            {
                // Only the first adorned item goes to the grid. Its Tag is cast to ItemDesc, so an
                // item with any other Tag makes the cast throw.
                var w = DrawingItemAdorner.SelectedItems[0] as DrawingItemAdorner;
                if (w.AdornedItem is FrameworkElement)
                {
                    var adornedItem = (w.AdornedItem as FrameworkElement);
                    this.propertyGrid1.SelectedObject = GetItemProxy(adornedItem, (ItemDesc)adornedItem.Tag);
                }
            }            
        }

        /// <summary>
        /// Each new item is made touch-manipulable and gets a layer button. The edit-mode toggle is
        /// also unchecked.
        /// </summary>
        private void canvas_ChildAdded(object sender, FrameworkElement item)
        {
            item.IsManipulationEnabled = true;
            MakeLayerButton(item);
            tbEditMode.IsChecked = false;
            if (!this.canvas.IsModified)
            {
                this.canvas.IsModified = true;
            }
        }
        #endregion

        #region 명령 처리: 설정 창, 항상 위, 칠판 배경 이미지
        /// <summary>
        /// Always available.
        /// </summary>
        private void cmdbShowConfigWindow_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// One settings window is kept in mCfgWindow: it hides itself when closed and is shown
        /// again here.
        /// </summary>
        private void cmdbShowConfigWindow_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (mCfgWindow == null)
            {
                // The check means only one settings window exists, however many times the command
                // runs.
                mCfgWindow = new ConfigWindow();
                // Owned, it stays above this window even while this one is topmost.
                mCfgWindow.Owner = this;
            }
            mCfgWindow.Show();
            mCfgWindow.Activate();
        }

        /// <summary>
        /// Always available.
        /// </summary>
        private void cmdbAlwaysTopMost_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// As ConfigWindow's own handler: the parameter is the check box's bool, and the setting
        /// and this window's Topmost change together.
        /// </summary>
        private void cmdbAlwaysTopMost_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // e.Parameter must be a bool. A null or any other type makes the cast throw before
            // either value changes.
            AppConfig.AlwaysTopMost = (bool)e.Parameter;
            this.Topmost = (bool)e.Parameter;
        }

        /// <summary>
        /// Always available.
        /// </summary>
        private void cmdbChangeBoardBgImage_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// The image picker (one kept in mImgSelectWindow, it hides itself when closed) lists the
        /// Theme and Pattern pictures of the data folder. The picture chosen with OK becomes the
        /// board's background, tiled when the picker's Tile box is checked; with
        /// AppConfig.NewPageOnBoardBgSelect it goes on a new page.
        /// </summary>
        private void cmdbChangeBoardBgImage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (mImgSelectWindow == null)
            {
                mImgSelectWindow = new ImageConfigWindow(AppConfig.DataRootPath);
                mImgSelectWindow.Owner = this;
            }
            // OK sets SelectedImageSource and Cancel clears it, but closing the window leaves it
            // as it was, so it starts empty.
            mImgSelectWindow.SelectedImageSource = null;
            mImgSelectWindow.ShowDialog();

            // Only a BitmapImage with a source URI is used. Cancel, closing the window, or a
            // picture made another way leaves the board as it was.
            BitmapImage picture = mImgSelectWindow.SelectedImageSource as BitmapImage;
            if (picture == null || picture.UriSource == null)
                return;

            if (AppConfig.NewPageOnBoardBgSelect)
                pageExplorer.SaveAndAddNewPageAndGo(CurSli, canvas);
            // LocalPath turns the picked file URI into a file-system path for ChangeBoardBgImage.
            ChangeBoardBgImage(picture.UriSource.LocalPath,
                               mImgSelectWindow.cbTileMode.IsChecked == true ? TileMode.Tile : TileMode.None);
        }

        /// <summary>
        /// The picture of the file becomes the board's background: stretched over the board with
        /// TileMode.None, otherwise repeated at the picture's own size.
        /// </summary>
        void ChangeBoardBgImage(string file, TileMode mode)
        {
            // The path may be relative or absolute. A relative path is resolved the way a relative
            // URI is resolved when the image loads.
            BitmapImage picture = new BitmapImage(new Uri(file, UriKind.RelativeOrAbsolute));
            ImageBrush brush = new ImageBrush(picture);
            brush.TileMode = mode;
            // An ImageBrush stretches over the whole board by default. Tiling needs an absolute
            // viewport the size of the picture. For example, a 64 by 48 picture repeats every 64
            // units across and every 48 down.
            if (mode != TileMode.None)
            {
                brush.ViewportUnits = BrushMappingMode.Absolute;
                // Width and Height are in device-independent units, so the tile size depends on
                // the image's DPI as well as its pixel size.
                brush.Viewport = new Rect(0, 0, picture.Width, picture.Height);
            }
            this.canvas.Background = brush;
            // A new background counts as an unsaved change.
            this.canvas.IsModified = true;
        }
        #endregion

        #region 도구 설명(툴팁) 사용
        /// <summary>
        /// Turns the tool tips of the toolbars and their popups on or off. ToolTipService.IsEnabled
        /// is not inherited, so it is set on every element of the window's logical tree.
        /// </summary>
        public void UseTooltipInfo(bool use)
        {
            SetToolTipsEnabled(this, use);
        }

        /// <summary>
        /// The walk follows only FrameworkElement children in the logical tree. Text content and
        /// other plain objects are skipped, and elements that exist only inside templates are not
        /// reached.
        /// </summary>
        private static void SetToolTipsEnabled(FrameworkElement element, bool enabled)
        {
            ToolTipService.SetIsEnabled(element, enabled);
            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                if (child is FrameworkElement)
                    SetToolTipsEnabled((FrameworkElement)child, enabled);
            }
        }
        #endregion

        /// <summary>
        /// Keeps the page-navigator toggle in step when the explorer window is closed by its own
        /// means.
        /// </summary>
        void pageExplorer_Closed(object sender, EventArgs e)
        {
            tbarPageNavigatorSel.IsChecked = false;
        }

        void propertyGrid1_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
        }

        public DrawingWindow(DESIGNER_MODE mode, String fileName)
        {

        }

        private void PlayMode_Loaded(object sender, EventArgs args)
        {
        }

    }
}
