#region using directives
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Windows.Annotations.Storage;
using System.Windows.Annotations;
using System.Linq;
using System.Xml;
using System.Printing;
using System.Windows.Xps;
using System.Threading;

#endregion

namespace BraneTia
{
	/// <summary>
	/// Interaction logic for DrawingWindow.xaml
	/// </summary>
	public partial class DrawingWindow : Window
	{
		#region Floating Main Tool Bar Event Handlers
		private void btnTBarFloating_Click(object sender, RoutedEventArgs e)
		{
 
		}

		private void tbtnFloatingBar_Checked(object sender, RoutedEventArgs e)
		{
			double sw = SystemParameters.FullPrimaryScreenWidth, sh = SystemParameters.FullPrimaryScreenHeight;
			tbarMain.Width = floatingWidth;
			wpTbarMain1.Orientation = Orientation.Horizontal;
			wpTbarMain2.Orientation = Orientation.Horizontal;

			RegistryMainToolBarIsFloating = true; // registry write
		}

		/// <summary>
		/// Width NaN returns the bar to auto sizing before it is docked at the top. Passing null
		/// for both arguments calls the handler directly.
		/// </summary>
		private void tbtnFloatingBar_Unchecked(object sender, RoutedEventArgs e)
		{
			tbarMain.Width = Double.NaN;

			btnTBarDockTop_Click(null, null);
			RegistryMainToolBarIsFloating = false; // registry write
		}

		/// <summary>
		/// Moves only while the bar is floating. Each drag delta rewrites the position to the
		/// registry. The button that brings the bar back (popupPositionAt) goes to the screen edge
		/// away from the bar: Right when the bar's left edge is in the left half, Left otherwise.
		/// </summary>
		private void floatMoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			if (!RegistryMainToolBarIsFloating)
				return;

			Canvas.SetLeft(tbarMain, Canvas.GetLeft(tbarMain) + e.HorizontalChange);
			Canvas.SetTop(tbarMain, Canvas.GetTop(tbarMain) + e.VerticalChange);

			// save Position
			RegistryMainToolBarPosition = new Point(Canvas.GetLeft(tbarMain), Canvas.GetTop(tbarMain));

			locatePositionAt(RegistryMainToolBarPosition.X < SystemParameters.PrimaryScreenWidth/2 ? Dock.Right : Dock.Left);

			e.Handled = true;
		}

		/// <summary>
		/// Brings the main toolbar to the pointer (the touch gestures call this), kept inside the
		/// window.
		/// </summary>
		private void PositionMainToolbarToMouse()
		{
			Point p = Mouse.GetPosition(LayoutRoot);
			Canvas.SetLeft(tbarMain, Math.Max(0, Math.Min(p.X, LayoutRoot.ActualWidth - tbarMain.ActualWidth)));
			Canvas.SetTop(tbarMain, Math.Max(0, Math.Min(p.Y, LayoutRoot.ActualHeight - tbarMain.ActualHeight)));
		}

		/// <summary>
		/// Each access opens the per-user key, or creates it if missing. The point is stored as its
		/// invariant string (as Point.Parse reads it), and the default (300, 0) is used when no value exists. A stored string
		/// that is not a point makes Point.Parse throw.
		/// </summary>
		private Point RegistryMainToolBarPosition
		{
			get
			{
				RegistryKey regKey = Registry.CurrentUser.OpenSubKey(strRootKey, true);
				if (regKey == null)
					regKey = Registry.CurrentUser.CreateSubKey(strRootKey);

				Point p = new Point(300, 0);
				return Point.Parse((string)regKey.GetValue("MainToolBarPosition", p.ToString(System.Globalization.CultureInfo.InvariantCulture)));
			}

			set
			{
				RegistryKey regKey = Registry.CurrentUser.OpenSubKey(strRootKey, true);
				if (regKey == null)
					regKey = Registry.CurrentUser.CreateSubKey(strRootKey);

				regKey.SetValue("MainToolBarPosition", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		private string RegistryPenBrushPalette1
		{
			get
			{
				RegistryKey regKey = Registry.CurrentUser.OpenSubKey(strRootKey, true);
				if (regKey == null)
					regKey = Registry.CurrentUser.CreateSubKey(strRootKey);

				return (string)regKey.GetValue("PenBrushPalette1", "");
			}

			set
			{
				RegistryKey regKey = Registry.CurrentUser.OpenSubKey(strRootKey, true);
				if (regKey == null)
					regKey = Registry.CurrentUser.CreateSubKey(strRootKey);

				regKey.SetValue("PenBrushPalette1", value.ToString());
			}
		}

		/// <summary>
		/// An empty stored palette keeps the panel from the XAML. Otherwise the saved WrapPanel is
		/// parsed from XAML and swapped into the same Grid, and the field is repointed at it. Click
		/// handlers are not serialized, so they are attached again on both paths.
		/// </summary>
		void LoadPenBrushPalette()
		{
			string fgMruPalette = RegistryPenBrushPalette1;

			if (string.IsNullOrEmpty(fgMruPalette))
			{
				foreach (Rectangle rc in wpFgMruPalette.Children)
				{
					rc.MouseLeftButtonUp += new MouseButtonEventHandler(fgMruPaletterc_MouseLeftButtonUp);
					rc.Stroke = Brushes.Transparent;
				}
			}
			else
			{
				WrapPanel panelLoad = (WrapPanel)System.Windows.Markup.XamlReader.Load(
							 System.Xml.XmlReader.Create(new System.IO.StringReader(fgMruPalette)));

				foreach (Rectangle rc in panelLoad.Children)
				{
					rc.MouseLeftButtonUp += new MouseButtonEventHandler(fgMruPaletterc_MouseLeftButtonUp);
					rc.Stroke = Brushes.Transparent;
				}

				Grid parent = (Grid)wpFgMruPalette.Parent;
				parent.Children.Remove(wpFgMruPalette);
				parent.Children.Add(panelLoad);

				wpFgMruPalette = panelLoad;
			}
		}

		/// <summary>
		/// With no swatch selected, the colour goes into the next slot in round-robin order,
		/// wrapping to 0 after the last child. That slot becomes the selection, so later calls
		/// overwrite that same slot until another swatch is clicked.
		/// </summary>
		void PenBrushPalette_SetBrush(Color c)
		{
			if (rcPenBrushSelected == null)
			{
				mPenBrushPaletteIndex++;
				if (mPenBrushPaletteIndex >= wpFgMruPalette.Children.Count)
					mPenBrushPaletteIndex = 0;

				rcPenBrushSelected = (Rectangle)wpFgMruPalette.Children[mPenBrushPaletteIndex];
			}

			rcPenBrushSelected.Fill = new SolidColorBrush(c);
		}

		void PenBrushPalette_ShowBrush(Color c)
		{
			if (rcPenBrushSelected == null)
				return;

			rcPenBrushSelected.Fill = new SolidColorBrush(c);
		}

		private void fgMruPaletteAddBtn_Click(object sender, RoutedEventArgs e)
		{
			if (tcPalette.SelectedIndex == 0)
			{
				Color c = this.colorPicker.Color;
				PenBrushPalette_SetBrush(this.colorPicker.Color);
			}
			else if (tcPalette.SelectedIndex == 1)
			{
				Color c = this.colorBgPicker2.Color;
				PenBrushPalette_SetBrush(this.colorBgPicker2.Color);
			}
		}
		/// <summary>
		/// The first click on a swatch only selects it, outlined in black. A second click on the
		/// same swatch applies its colour to the current canvas and to the picker of the open
		/// palette tab. The Fill must be a SolidColorBrush or the cast throws.
		/// </summary>
		private void fgMruPaletterc_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (sender != rcPenBrushSelected)
			{
				if (rcPenBrushSelected != null)
					rcPenBrushSelected.Stroke = Brushes.Transparent;

				rcPenBrushSelected = ((Rectangle)sender);
				rcPenBrushSelected.Stroke = Brushes.Black;
			}
			else
			{
				Color c = ((SolidColorBrush)((Rectangle)sender).Fill).Color;

				if (this.curDcan != null)
					this.curDcan.DefaultDrawingAttributes.Color = c;

				if(tcPalette.SelectedIndex == 0)
				{
					colorPicker.Color = c;
					colorPicker.Alpha = c.A / 255.0;
				}
				else if(tcPalette.SelectedIndex == 1)
				{
					colorBgPicker2.Color = c;
					colorBgPicker2.Alpha = c.A / 255.0;
				}
			}
		}

		/// <summary>
		/// Serializes the live panel as XAML so LoadPenBrushPalette can rebuild it. Event handlers
		/// are not saved.
		/// </summary>
		private void SavePenBrushPalette()
		{
			string fgMruPalette = System.Windows.Markup.XamlWriter.Save(wpFgMruPalette);
			RegistryPenBrushPalette1 = fgMruPalette;
		}

		private Rect RegistryMainToolBarPlacementRect
		{
			get
			{
				RegistryKey regKey = Registry.CurrentUser.OpenSubKey(strRootKey, true);
				if (regKey == null)
					regKey = Registry.CurrentUser.CreateSubKey(strRootKey);
				Rect r = new Rect(0, 0, 0, 0);
				return Rect.Parse((string)regKey.GetValue("MainToolBarPlacementRect", r.ToString(System.Globalization.CultureInfo.InvariantCulture)));
			}
			set
			{
				RegistryKey regKey = Registry.CurrentUser.OpenSubKey(strRootKey, true);
				if (regKey == null)
					regKey = Registry.CurrentUser.CreateSubKey(strRootKey);
				regKey.SetValue("MainToolBarPlacementRect", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		private Point RegistrySubBoardBarPosition
		{
			get
			{
				RegistryKey regKey = Registry.CurrentUser.OpenSubKey(strRootKey, true);
				if (regKey == null)
					regKey = Registry.CurrentUser.CreateSubKey(strRootKey);

				Point p = new Point(300, 0);
				return Point.Parse((string)regKey.GetValue("SubBoardBarPosition", p.ToString(System.Globalization.CultureInfo.InvariantCulture)));
			}

			set
			{
				RegistryKey regKey = Registry.CurrentUser.OpenSubKey(strRootKey, true);
				if (regKey == null)
					regKey = Registry.CurrentUser.CreateSubKey(strRootKey);

				regKey.SetValue("SubBoardBarPosition", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		private Rect RegistrySubBoardBarPlacementRect
		{
			get
			{
				RegistryKey regKey = Registry.CurrentUser.OpenSubKey(strRootKey, true);
				if (regKey == null)
					regKey = Registry.CurrentUser.CreateSubKey(strRootKey);
				Rect r = new Rect(0, 0, 0, 0);
				return Rect.Parse((string)regKey.GetValue("SubBoardBarPlacementRect", r.ToString(System.Globalization.CultureInfo.InvariantCulture)));
			}
			set
			{
				RegistryKey regKey = Registry.CurrentUser.OpenSubKey(strRootKey, true);
				if (regKey == null)
					regKey = Registry.CurrentUser.CreateSubKey(strRootKey);
				regKey.SetValue("SubBoardBarPlacementRect", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Stored as a DWORD 1 or 0. A value of another registry type throws on the int cast.
		/// </summary>
		private bool RegistryMainToolBarIsFloating
		{
			get
			{
				RegistryKey regKey = Registry.CurrentUser.OpenSubKey(strRootKey, true);
				if (regKey == null)
					regKey = Registry.CurrentUser.CreateSubKey(strRootKey);
				int t = (int)regKey.GetValue("MainToolBarIsFloat", 0);

				if (t == 0)
					return false;

				return true;
			}

			set
			{
				RegistryKey regKey = Registry.CurrentUser.OpenSubKey(strRootKey, true);
				if (regKey == null)
					regKey = Registry.CurrentUser.CreateSubKey(strRootKey);
				regKey.SetValue("MainToolBarIsFloat", value ? 1 : 0);
			}
		}
		#endregion

		#region PenBrush Property
		private void brushProperty_MouseLeftButtonDown(object sender, RoutedEventArgs e)
		{
		}
		#endregion

		#region Palette Popup
		private void btnFgColorSel_Click(object sender, RoutedEventArgs e)
		{
			tbarFgColor.IsOpen = true;
		}

		private void btnBgColorSel_Click(object sender, RoutedEventArgs e)
		{
			tbarBgColor.IsOpen = true;
		}
		#endregion

		#region 물건 넣기
		private void tbarObjects_Click(object sender, RoutedEventArgs e)
		{

		}

		private void btnImportHwp_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "Hangul Documents (*.hwp)|*.hwp";
			if (dlg.ShowDialog() == true)
				pageExplorer.ImportDocFile(dlg.FileName);
		}
		private void btnImportDoc_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "Word Documents (*.doc;*.docx)|*.doc;*.docx";
			if (dlg.ShowDialog() == true)
				pageExplorer.ImportDocFile(dlg.FileName);
		}
		private void btnImportPPT_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "PowerPoint Presentations (*.ppt;*.pptx)|*.ppt;*.pptx";
			if (dlg.ShowDialog() == true)
				pageExplorer.ImportDocFile(dlg.FileName);
		}
		private void btnMovie_Click(object sender, RoutedEventArgs e)
		{
			AddMediaItem("movie");
		}
		private void btnImage_Click(object sender, RoutedEventArgs e)
		{
			AddMediaItem("image");
		}
		private void btnUrlLink_Click(object sender, RoutedEventArgs e)
		{
			AddMediaItem("web");
		}

		/// <summary>
		/// Adds a movie, image or web item in the middle of the view through the board's own item
		/// creation, as a palette ImageButton of that kind does: DrawingCanvas asks for the file, or
		/// for the address with UrlInputWindow.
		/// </summary>
		private void AddMediaItem(string kind)
		{
			tbarObjects.IsOpen = false;
			AddNewItem(System.Windows.Markup.XamlWriter.Save(new ImageButton { Content = kind }));
		}

		private void tbarObjectsSel_Click(object sender, RoutedEventArgs e)
		{
			tbarObjects.IsOpen = true;
		}
		#endregion

		#region 원격 칠판
		private void showBoard_Checked(object sender, RoutedEventArgs e)
		{
		}

		private void showBoard_Unchecked(object sender, RoutedEventArgs e)
		{
		}
		#endregion

		#region 지우개
		private void tbarErasers_Click(object sender, RoutedEventArgs e)
		{
			if (this.curDcan == null)
				return;

			// 지우는 중에 adorned items의 변경을 막기 위해 copy array 사용
			FrameworkElement[] selItems = new FrameworkElement[DrawingItemAdorner.SelectedItems.Count];
			DrawingItemAdorner.SelectedItems.CopyTo(selItems);

			foreach (FrameworkElement fe in selItems)
			{
				DrawingItemAdorner dia = (DrawingItemAdorner)fe;
				// A Stroke is removed from the ink collection, while any other adorned item is
				// removed as a canvas child. Either way its adorner visual must also be removed,
				// or a frame would stay behind with nothing in it.
				if (dia.AdornedItem is Stroke)
				{
					Stroke str = dia.AdornedItem as Stroke;
					curDcan.Strokes.Remove(str);
					curDcan.AdornerRoot.RemoveVisual(dia);
				}
				else
				{
					FrameworkElement elem = dia.AdornedItem as FrameworkElement;
					curDcan.Children.Remove(elem);
					curDcan.AdornerRoot.RemoveVisual(dia);
				}
			}

			this.curDcan.EditingMode = InkCanvasEditingMode.EraseByPoint;
		}

		private void btnRegionEraser_Click(object sender, RoutedEventArgs e)
		{
            IsRegionEraser = true;

            curDcan.EditingMode = InkCanvasEditingMode.Select;

			// to set Tool Main button icon
			((System.Windows.Controls.Image)tbarErasers.LargeIcon).Source = ((System.Windows.Controls.Image)((Fluent.Button)sender).LargeIcon).Source;
			popupErasers.IsOpen = false;
		}

		private void btnEraseAll_Click(object sender, RoutedEventArgs e)
		{
			// Clears adorners first, then elements and strokes, so no adorner is left pointing at
			// removed items. The canvas is then set back to the primary screen size.
			curDcan.ClearAdornerLayer();
			curDcan.Children.Clear();
			curDcan.Strokes.Clear();

			curDcan.Width = SystemParameters.PrimaryScreenWidth;
            curDcan.Height = SystemParameters.PrimaryScreenHeight;

			// A null sender lets this be called from code. In that case the toolbar icon is left
			// unchanged.
			if (sender != null)
			{
				((System.Windows.Controls.Image)tbarErasers.LargeIcon).Source = ((System.Windows.Controls.Image)((Fluent.Button)sender).LargeIcon).Source;
			}
			popupErasers.IsOpen = false;
		}

		private void btnLineEraser_Click(object sender, RoutedEventArgs e)
		{
			foreach (DrawingCanvas dcan in this.mDCans)
			{
				dcan.EditingMode = InkCanvasEditingMode.EraseByStroke;
				dcan.EraserShape = new RectangleStylusShape(5, 5);
				dcan.Cursor = Cursors.Hand;
			}

			((System.Windows.Controls.Image)tbarErasers.LargeIcon).Source = ((System.Windows.Controls.Image)((Fluent.Button)sender).LargeIcon).Source;
			popupErasers.IsOpen = false;
		}

		private void btnDotEraser_Click(object sender, RoutedEventArgs e)
		{
			// The button Tag is a 1-based size step. For example, step 3 gives EraserSizeMin + 2 ×
			// EraserSizeStep. A Tag that is not an integer throws here.
			int s = int.Parse(((System.Windows.Controls.Button)sender).Tag.ToString());
			s = AppConfig.EraserSizeMin + (AppConfig.EraserSizeStep * (s-1));

			foreach (DrawingCanvas dcan in this.mDCans)
			{
				// EditingMode goes through None before the new shape is set and EraseByPoint is
				// set again. Setting EraserShape while already erasing may not refresh the eraser
				// in use.
				dcan.EditingMode = InkCanvasEditingMode.None;
				dcan.EraserShape = new EllipseStylusShape(s, s);
				dcan.EditingMode = InkCanvasEditingMode.EraseByPoint;
			}

			((System.Windows.Controls.Image)tbarErasers.LargeIcon).Source = ((System.Windows.Controls.Image)((Fluent.Button)sender).LargeIcon).Source;
			popupErasers.IsOpen = false;
		}

        private void btnDotEraserWidth_Click(object sender, RoutedEventArgs e)
        {
            // This is a direct unboxing cast, so the Tag must hold a boxed int. A string Tag such
            // as the one btnDotEraser_Click parses throws InvalidCastException.
            int n = (int)((Button)sender).Tag;
            curStrokeWidth = n;

            foreach (DrawingCanvas dcan in this.mDCans)
            {
                dcan.EditingMode = InkCanvasEditingMode.EraseByPoint;
                dcan.EraserShape = new RectangleStylusShape(curStrokeWidth, curStrokeWidth);
                dcan.Cursor = Cursors.Hand;
            }

            popupErasers.IsOpen = false;
        }

		private void btnPropertPopup_Checked(object sender, RoutedEventArgs e)
		{
            
		}

		private void btnPropertPopup_Unchecked(object sender, RoutedEventArgs e)
		{

		}

		private void btnErasersSel_Checked(object sender, RoutedEventArgs e)
		{
            popupErasers.IsOpen = true;
		}

		private void btnErasersSel_Unchecked(object sender, RoutedEventArgs e)
		{
            popupErasers.IsOpen = false;
		}
		#endregion

		#region Page Snapshot 
		private void btnHideFgColorPopup_Click(object sender, RoutedEventArgs e)
		{
			tbarFgColor.IsOpen = false;
		}

		private void HideTools()
		{
			this.Hide();

            this.pageExplorer.IsOpen = false;
			this.tbarNavigator.IsOpen = false;
			this.tbarFgColor.IsOpen = false;
		}

		private void ShowTools()
		{
			this.Show();
			this.tbarNavigator.IsOpen = false;
			this.pageExplorer.IsOpen = true;
		}

		private void btnSnapshot_Click(object sender, RoutedEventArgs e)
		{
			// Hide owner windows until taking screenshot
			HideTools();

			// remove adorner
			foreach  (UIElement ui in this.canvas.Children)
			{
				if (ui is ISelectable)
				{
					((ISelectable)ui).IsSelected = false;
				}
			}

			// Give time to delay for hiding the tools.
			// Without this, the window may be appear in the snapshot picture.
			this.snapshotTimer = new DispatcherTimer();
			this.snapshotTimer.Tick += new EventHandler(snapshotTimer_Tick);
			this.snapshotTimer.Interval = TimeSpan.FromMilliseconds(200);
			this.snapshotTimer.Start();

			// Mark as modified
			if (!this.canvas.IsModified)
				this.canvas.IsModified = true;

			this.popupBoardBgBrush.IsOpen = false;
		}

		/// <summary>
		/// Runs once, 200 ms after the tools were hidden. It captures the primary screen to a file
		/// under the Pages subfolder and sets that file as a tiled board background. The same timer
		/// is then rewired to snapshotTimer_StopTick, so the tools are shown again only after one
		/// more interval. If this handler stays attached, the next tick captures again.
		/// </summary>
		void snapshotTimer_Tick(object sender, EventArgs e)
		{
			snapshotTimer.Stop();

			// Make Pages subfolder at the rootpath
			string saveFolder = AppConfig.DataRootPath + "\\" + pageExplorer.PageDocuFileSubFolder;
			if (!System.IO.Directory.Exists(saveFolder))
				System.IO.Directory.CreateDirectory(saveFolder);

			// Default Image file name is recently added one.
			DateTime dt = DateTime.Now;
			// Fields are not zero-padded. For example, 2024-01-05 09:03:07.042 gives
			// "202415_937_42", so two different moments can give the same name. Only the
			// milliseconds part keeps rapid snapshots apart.
			string dateTimeString = string.Format("{0}{1}{2}_{3}{4}{5}_{6}", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
			
            // The name ends in ".jpg", but the capture is saved with ImageFormat.Png. Anything
            // that chooses a decoder by extension sees a different format than the bytes hold.
            string fileName = saveFolder + "\\" + "snapshot_" + dateTimeString + ".jpg";

			CaptureScreen cs = new CaptureScreen();
			System.IntPtr intPtr = cs.ScreenCapture(System.Drawing.Imaging.ImageFormat.Png);
			cs.SaveImageAs((int)intPtr, fileName, System.Drawing.Imaging.ImageFormat.Png);

			ChangeBoardBgImage(fileName, TileMode.Tile);

			// 이미지를 canvas에 표시하기 전, 이미 snapshotTimer_Tick 함수가 등록되어 있으므로 
			// 멀쩡하던 Tool 버튼이 사라지는 등의 버그 발생.
			// remove and attach snapshotTimer_StopTick()
			snapshotTimer.Tick -= new EventHandler(snapshotTimer_Tick);
			snapshotTimer.Tick += new EventHandler(snapshotTimer_StopTick);
			snapshotTimer.Start();
			canvas.IsModified = true;
		}

		/// <summary>
		/// Shared tail of both snapshot paths. It stops the timer, detaches itself and drops the
		/// timer, so each snapshot click builds a new timer. When the snapshot was started in
		/// page-snapshot mode, it also leaves desktop mode and puts every canvas back to inking
		/// with the brush type saved beforehand.
		/// </summary>
		private void snapshotTimer_StopTick(object sender, EventArgs e)
		{
			snapshotTimer.Stop();
			snapshotTimer.Tick -= new EventHandler(snapshotTimer_StopTick);
			snapshotTimer = null;

			ShowTools();

            if (IsPageSnapshot)
            {
                IsDesktopMode = false;
                btnMode.IsChecked = false;
                IsPageSnapshot = false;
                tbarPens.IsOpen = true;
                foreach (DrawingCanvas dcan in this.mDCans)
                {
                    dcan.BrushType = prevBrushType;
                    dcan.EditingMode = InkCanvasEditingMode.Ink;
                    dcan.Cursor = Cursors.Pen;
                }
            }
		}

		private void btnSnapshotImage_Click(object sender, RoutedEventArgs e)
		{
			// Hide owner windows until taking screenshot
			HideTools();

			// remove adorner
			foreach  (UIElement ui in this.canvas.Children)
			{
				if (ui is ISelectable)
				{
					((ISelectable)ui).IsSelected = false;
				}
			}

			// Give time to delay for hiding the tools.
			// Without this, the window may be appear in the snapshot picture.
			this.snapshotTimer = new DispatcherTimer();
			this.snapshotTimer.Tick += new EventHandler(snapshotTimerImage_Tick);
			this.snapshotTimer.Interval = TimeSpan.FromMilliseconds(200);
			this.snapshotTimer.Start();

			// Mark as modified
			if (!this.canvas.IsModified)
				this.canvas.IsModified = true;
		}

		/// <summary>
		/// Same capture sequence as snapshotTimer_Tick. The difference is that the file is added to
		/// the canvas as a movable image instead of becoming the background.
		/// </summary>
		void snapshotTimerImage_Tick(object sender, EventArgs e)
		{
			snapshotTimer.Stop();

			// Make Pages subfolder at the rootpath
			string saveFolder = AppConfig.DataRootPath + "\\" + pageExplorer.PageDocuFileSubFolder;
			if (!System.IO.Directory.Exists(saveFolder))
				System.IO.Directory.CreateDirectory(saveFolder);

			// Default Image file name is recently added one.
			DateTime dt = DateTime.Now;
			string dateTimeString = string.Format("{0}{1}{2}_{3}{4}{5}_{6}", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);

			string fileName = saveFolder + "\\" + "snapshot_" + dateTimeString + ".jpg";
			CaptureScreen cs = new CaptureScreen();

			System.IntPtr intPtr = cs.ScreenCapture(System.Drawing.Imaging.ImageFormat.Png);
			cs.SaveImageAs((int)intPtr, fileName, System.Drawing.Imaging.ImageFormat.Png);

			BitmapImage bitmap = new BitmapImage(new Uri(fileName));

			Image img = new Image();
			img.Source = bitmap;
			img.Stretch = Stretch.Uniform;

			img.IsManipulationEnabled = true;

			// The child order is rotate, scale, translate, matrix. Code below reaches the
			// translate by index 2, so inserting or reordering children breaks that cast.
			TransformGroup trns = new TransformGroup();
			trns.Children.Add(new RotateTransform(0));
			trns.Children.Add(new ScaleTransform(1.0, 1.0));
			trns.Children.Add(new TranslateTransform(0, 0));
			trns.Children.Add(new MatrixTransform());
			img.RenderTransform = trns;

			// The image is sized to half the primary screen, then shifted by a quarter of that
			// size. On a 1920×1080 working area this gives 960×540 at (240, 135).
			img.Width = SystemParameters.FullPrimaryScreenWidth / 2;
			img.Height = SystemParameters.FullPrimaryScreenHeight / 2;
			((TranslateTransform)trns.Children[2]).X = img.Width / 4;
			((TranslateTransform)trns.Children[2]).Y = img.Height / 4;

			img.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.IMAGE, img, fileName, false);
			canvas.Children.Add(img);

			MakeLayerButton(img);

			// 이미지를 canvas에 표시하기 전, 이미 snapshotTimer_Tick 함수가 등록되어 있으므로 
			// 멀쩡하던 Tool 버튼이 사라지는 등의 버그 발생.
			// remove and attach snapshotTimer_StopTick()
			snapshotTimer.Tick -= new EventHandler(snapshotTimerImage_Tick);
			snapshotTimer.Tick += new EventHandler(snapshotTimer_StopTick);
			snapshotTimer.Start();

			tbEditMode.IsChecked = true;

			canvas.IsModified = true;
		} 
		#endregion

		#region Page Navigator
		private void pageExplorer_PageChanged(ScheduleListItem sli)
		{
			if (sli == null)
				return;

			// The board goes into the page it shows before the other page is loaded over it.
			if (CurSli != null)
				btnSavePage_Click(null, null);

			// Disable desktop mode
			if (btnMode.IsChecked.Value)
				btnMode.IsChecked = false;

			CopyDesign(sli);

			// Next, Prev Btn visibility
			btnPrevPage.IsEnabled = pageExplorer.CanGoPrevPage();
			btnNextPage.IsEnabled = pageExplorer.CanGoNextPage();

			// Scroll to visible
			pageExplorer.ScrollToItem(sli);

			// Edit mode의 경우 enable popup layer functions.
			tbEditMode.IsChecked = (canvas.EditingMode == InkCanvasEditingMode.Select);

			ChangeToolbarPenColorIconTo(canvas.DefaultDrawingAttributes.Color);
		} 

		/// <summary>
		/// Selections are cleared so that no adorners are stored. The canvas then overwrites the
		/// current page, or becomes a new page when none is selected.
		/// </summary>
		private void btnSavePage_Click(object sender, RoutedEventArgs e)
		{
			// remove adorner
			foreach  (UIElement ui in canvas.Children)
			{
				if (ui is ISelectable)
				{
					((ISelectable)ui).IsSelected = false;
				}
			}

			if (CurSli != null)
				pageExplorer.SaveCanvas(CurSli, canvas);
			else
				CurSli = pageExplorer.AddNewCanvas(canvas);
		}

		public void ShowPageExplorer()
		{
			if (this.pageExplorer.PlacementTarget == null)
				this.pageExplorer.PlacementTarget = LayoutRoot;

			this.pageExplorer.Placement = PlacementMode.Left;
			// A 1-pixel-wide strip at the right edge of the layout, one primary-screen tall. With
			// Placement Left, the explorer opens flush against the right side.
			this.pageExplorer.PlacementRectangle = new Rect(this.LayoutRoot.ActualWidth - 1, 0, 1, SystemParameters.PrimaryScreenHeight);
			this.pageExplorer.IsOpen = true;
		}

		private void tbarPageNavigatorSel_Checked(object sender, RoutedEventArgs e)
		{
			ShowPageExplorer();
		}

		private void tbarPageNavigatorSel_Unchecked(object sender, RoutedEventArgs e)
		{
			pageExplorer.IsOpen = false;
		}

		private void btnNewPage_Click(object sender, RoutedEventArgs e)
		{
			// remove adorner
			foreach (UIElement ui in canvas.Children)
			{
				if (ui is ISelectable)
				{
					((ISelectable)ui).IsSelected = false;
				}
			}

			// The board goes into its page, and a blank page is added and shown (the page change sets Prev/Next).
			pageExplorer.SaveAndAddNewPageAndGo(CurSli, canvas);
		}
		#endregion

		#region File Menu
		/// <summary>
		/// A new, empty document: the current one is saved first if wanted, then the new one's file
		/// is chosen, written with no page and opened in the page panel, which gives it an empty
		/// first page on a fresh board. PageExplorerWindow has no "new document" member, so the empty file (the
		/// .ep7 form: a root element without Page elements) is written here.
		/// </summary>
		private void miNewDoc_Click(object sender, RoutedEventArgs e)
		{
			MessageBoxResult answer = MessageBox.Show("Save the current document first?", "", MessageBoxButton.YesNoCancel);
			if (answer == MessageBoxResult.Cancel)
				return;
			if (answer == MessageBoxResult.Yes)
				miSave_Click(null, null);

			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Title = "New document";
			dlg.DefaultExt = ".ep7";
			dlg.Filter = PageExplorerWindow.DocuFileFilter;
			if (dlg.ShowDialog() != true)
				return;

			new System.Xml.Linq.XDocument(new System.Xml.Linq.XElement("EduPen7Document")).Save(dlg.FileName);
			// Opening it gives it an empty first page and goes to it, on a fresh board.
			pageExplorer.OpenDocuFile(dlg.FileName);
			ShowPageExplorer();
		}

		private void miOpenDoc_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.DefaultExt = ".ep7";
			dlg.Filter = PageExplorerWindow.DocuFileFilter;
			if (dlg.ShowDialog() == true)
			{
				pageExplorer.OpenDocuFile(dlg.FileName);
				ShowPageExplorer();
			}
		}

		/// <summary>
		/// The board goes into its page first, then every page into the document file; a document
		/// never saved asks for its name.
		/// </summary>
		private void miSave_Click(object sender, RoutedEventArgs e)
		{
			btnSavePage_Click(null, null);
			pageExplorer.SaveToFile();
		}

		/// <summary>
		/// The board goes into its page, then every page into the chosen file, which later saves
		/// go to.
		/// </summary>
		private void miSaveAs_Click(object sender, RoutedEventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.DefaultExt = ".ep7";
			dlg.Filter = PageExplorerWindow.DocuFileFilter;
			if (dlg.ShowDialog() != true)
				return;

			btnSavePage_Click(null, null);
			pageExplorer.SaveToFile(dlg.FileName);
		}

		/// <summary>
		/// The "Open last document" item of the program menu: the newest of the recent documents.
		/// </summary>
		private void MenuItem_Click(object sender, RoutedEventArgs e)
		{
			miOpenLastDoc_Click(sender, e);
		}

		/// <summary>
		/// Asks (Request.PgmExitMsg), saves the board into its page and leaves the rest to
		/// prepareToCloseTimer_Tick, which stops the recorder, saves the document and shuts down a
		/// moment later, once the message box is gone. The hardware exit key calls this too.
		/// </summary>
		private void btnExitPgm_Click(object sender, RoutedEventArgs e)
		{
			string exitMessage = (String)this.FindResource("Request.PgmExitMsg");
			if (MessageBox.Show(exitMessage, "", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
				return;

			btnSavePage_Click(null, null);
			if (prepareToCloseTimer == null)
			{
				prepareToCloseTimer = new DispatcherTimer();
				prepareToCloseTimer.Interval = TimeSpan.FromMilliseconds(300);
				prepareToCloseTimer.Tick += new EventHandler(prepareToCloseTimer_Tick);
				prepareToCloseTimer.Start();
			}
		}
		#endregion

		#region Record 
		/// <summary>
		/// Only one recorder process is kept. Unchecking kills it, and its Exited event then clears
		/// the field (on the window's thread) and resets the button.
		/// </summary>
		private void btnRecord_Click(object sender, RoutedEventArgs e)
		{
			if (((Fluent.ToggleButton)sender).IsChecked.Value) // recording
			{
				if (mRecordProc == null)
				{
					Console.WriteLine("#thread " + System.Windows.Threading.Dispatcher.CurrentDispatcher.Thread.Name);

					String screenCaptureExe = AppConfig.AppRootPath + "\\ScreenCapture.exe";
					try
					{
						mRecordProc = Process.Start(screenCaptureExe);
					}
					catch (Exception ex) // File Not found
					{
						MessageBox.Show(ex.Message, ex.StackTrace);
						return;
					}

					mRecordProc.EnableRaisingEvents = true;
					mRecordProc.Exited += new EventHandler(mRecordProc_Exited);
				}
				else
				{
					MessageBox.Show("Already Recording ...");
				}

				((System.Windows.Controls.Image)((Fluent.ToggleButton)sender).LargeIcon).Source
					= (BitmapImage)this.FindResource("imgRecordStop");
			}
			else // Record Stop
			{
				if (mRecordProc != null && mRecordProc.HasExited == false)
				{
					mRecordProc.Kill();
				}

				((System.Windows.Controls.Image)((Fluent.ToggleButton)sender).LargeIcon).Source
					= (BitmapImage)this.FindResource("imgRecordStart");
			}
		}

		/// <summary>
		/// Exited is raised on a thread-pool thread, so the field is cleared and the button reset
		/// through the dispatcher.
		/// </summary>
		void mRecordProc_Exited(object sender, EventArgs e)
		{
			this.btnRecord.Dispatcher.Invoke(RecordBtnUncheckHandler);
		}

		private void RecordBtnUncheckHandlerCB()
		{
			mRecordProc.Dispose();
			mRecordProc = null;
			this.btnRecord.IsChecked = false;
			((System.Windows.Controls.Image)this.btnRecord.LargeIcon).Source = (BitmapImage)this.FindResource("imgRecordStart");
		}
		#endregion

		#region NotifyIcon
		private void NotifyIcon_Loaded(object sender, RoutedEventArgs e)
		{
		}

		private void NotifyIcon_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			this.Visibility = this.Visibility == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
		}

		/// <summary>
		/// Shutdown follows Close, so the application still exits even if other windows stay open.
		/// </summary>
		private void ctxMenuExit_Click(object sender, RoutedEventArgs e)
		{
			string exitMessage = (String)this.FindResource("Request.PgmExitMsg");
			if (MessageBox.Show(exitMessage, "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
			{
				Close();
				Application.Current.Shutdown(0);
			}
		}

		private void miConfig_Click(object sender, RoutedEventArgs e)
		{
		}
		#endregion

        private void btnBoardBgImage_Click(object sender, RoutedEventArgs e)
        {

        }
		#region Top Toolbar

		/// <summary>
		/// Readies the pen palette (wpPens): its first pen becomes the current pen as a click on it
		/// makes it (the selected-pen icon, the colour picker, every layer). ChangeToPen turns the
		/// board transparent, so DiagramDesigner_Loaded sets the desktop mode after this.
		/// </summary>
		void LoadPensList()
		{
			Fluent.Button firstPen = wpPens.Children.OfType<Fluent.Button>().FirstOrDefault();
			if (firstPen != null)
				onChangePen_Click(firstPen, null);
		}

		void CopyPathProperty(Path path, Path src)
		{
			path.Stroke = src.Stroke;
			path.StrokeThickness = src.StrokeThickness;
			path.StrokeDashArray = src.StrokeDashArray;
			path.StrokeStartLineCap = src.StrokeStartLineCap;
			path.StrokeEndLineCap = src.StrokeEndLineCap;
		}

		/// <summary>
		/// The selected button's path styling is copied into the main pen icon, which must have its
		/// Path at child index 1. If the config popup is open, it is retargeted and stays open;
		/// otherwise the pen toolbar closes.
		/// </summary>
		private void onChangePen_Click(object sender, RoutedEventArgs e)
		{
			Path btnPathMain = (Path)((Grid)btnSelectPen.LargeIcon).Children[1];
			Grid btnGrid = ((Fluent.Button)sender).LargeIcon as Grid;
			Path btnSelPath = (Path)btnGrid.Children[1];

			CopyPathProperty(btnPathMain, btnSelPath);

			ChangeToPen(MyBrushTypes.PenBrush, btnSelPath);

			if (popupConfigPen.IsOpen)
			{
                penTypeConfig.TargetPath = btnSelPath;
                penTypeConfig.TargetButton = (sender as Fluent.Button);
			}

			colorPicker.Color = ((SolidColorBrush)btnPathMain.Stroke).Color;

			if (!popupConfigPen.IsOpen)
				tbarPens.IsOpen = false;
		}

		private void btnDotPen_Click(object sender, RoutedEventArgs e)
		{
			Path btnPathMain = (Path)((Grid)btnSelectPen.LargeIcon).Children[1];
			Grid btnGrid = ((Fluent.Button)sender).LargeIcon as Grid;
			Path btnSelPath = (Path)btnGrid.Children[1];

			CopyPathProperty(btnPathMain, btnSelPath);

			ChangeToPen(MyBrushTypes.DottedLineBrush, btnSelPath);

			if(popupConfigPen.IsOpen)
            {
                penTypeConfig.TargetPath = btnSelPath;
            }

            if (!popupConfigPen.IsOpen)
				tbarPens.IsOpen = false;
		} 
		#endregion
	}
}
