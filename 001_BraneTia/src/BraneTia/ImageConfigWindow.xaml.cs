/*
 * Lets the user pick a background image for a brush. UpdateImages scans the Theme and Pattern
 * subfolders of a directory for jpg, png, gif and bmp files and shows each one as a 150 by 150
 * thumbnail in one of two lists. Clicking a thumbnail, or opening a file through the file dialog,
 * previews it in imgBrush and stores it in imgSource. The tile checkbox switches the preview
 * between a tiled grid and a single image. OK copies imgSource to SelectedImageSource and Cancel
 * clears it. Closing only hides the window, so one instance can be shown again and rescanned.
 */
using System;
using System.IO;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using BraneTia;
using Brushes = System.Windows.Media.Brushes;
using Pen = System.Windows.Media.Pen;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;


namespace BraneTia
{
    /// <summary>
    /// Interaction logic for ImageConfigWindow.xaml
    /// </summary>
    public partial class ImageConfigWindow : Window
    {

        /// <summary>
        /// Directory last passed to UpdateImages, kept so the reread button can rescan the same
        /// folders.
        /// </summary>
        private string ImagePath;
       /// <summary>
       /// Holds the last image clicked or opened; Cancel does not reset it, so a later OK returns
       /// that earlier pick.
       /// </summary>
       public ImageSource imgSource = null;

        public ImageConfigWindow(string strDir)
        {
            InitializeComponent();
            UpdateImages(strDir);
        }

        /// <summary>
        /// Both lists are emptied first, so a rescan replaces the thumbnails instead of adding
        /// duplicates; a missing subfolder just leaves its list empty.
        /// </summary>
        public void UpdateImages(string strDir)
        {
            ImagePath = strDir;
            lvImages.Items.Clear();
            lvPattern.Items.Clear();
            // The folder path is built by appending a backslash and the folder name to strDir.
            String strThemeDir = strDir + @"\Theme";
            DirectoryInfo di = new DirectoryInfo(strThemeDir);


            if (di.Exists)
            {
                FileInfo[] fs = di.GetFiles(); 
               
                foreach (FileInfo f in fs)
                {
                    // Extension matching ignores case, so ".JPG" or ".PNG" files are listed too.
                    switch (f.Extension.ToLower())
                    {
                        case ".jpg":
                        case ".png":
                        case ".gif":
                        case ".bmp":
                            Image img = new Image();
                            img.Source = new BitmapImage(new Uri(f.FullName));
                            img.Width = 150;
                            img.Height = 150;
                            img.Stretch = Stretch.Uniform;
                           
                            lvImages.Items.Add(img);
                            // Thumbnails from both folders share one click handler, so a pick from
                            // either list is handled the same way.
                            img.MouseLeftButtonDown += new MouseButtonEventHandler(img_MouseLeftButtonDown);
                            break;
                    }
                }
            }

            strThemeDir = strDir + @"\Pattern";
            di = new DirectoryInfo(strThemeDir);
            if (di.Exists)
            {
                FileInfo[] fs = di.GetFiles(); 
                foreach (FileInfo f in fs)
                {

                    switch (f.Extension.ToLower())
                    {
                        case ".jpg":
                        case ".png":
                        case ".gif":
                        case ".bmp":
                            Image img = new Image();
                            img.Source = new BitmapImage(new Uri(f.FullName));
                            img.Width = 150;
                            img.Height = 150;
                            img.Stretch = Stretch.Uniform;

                            lvPattern.Items.Add(img);
                            img.MouseLeftButtonDown += new MouseButtonEventHandler(img_MouseLeftButtonDown);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Only the OK and Cancel handlers set this; callers read it after the window hides.
        /// </summary>
        public System.Windows.Media.ImageSource SelectedImageSource { get; set; }

        /// <summary>
        /// Cancelling the close and hiding instead keeps this instance and its loaded thumbnails
        /// for the next time it is shown.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            e.Cancel = true;
        }

        /// <summary>
        /// The sender is the clicked thumbnail, and its source both previews and becomes the
        /// pending choice.
        /// </summary>
        private void img_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            imgBrush.ImageSource = ((Image)sender).Source;
            imgSource = ((Image)sender).Source;
        }

        private void cbTileMode_Checked(object sender, RoutedEventArgs e)
        {
            imgBrush.TileMode = TileMode.Tile;
            imgBrush.ViewportUnits = BrushMappingMode.RelativeToBoundingBox;
            // Relative units make each tile a fraction of the painted area: 0.2 by 0.2 gives 5 by
            // 5, or 25, copies.
            imgBrush.Viewport = new Rect(0, 0, 0.2, 0.2);
           
        }

        private void cbTileMode_Unchecked(object sender, RoutedEventArgs e)
        {
            imgBrush.TileMode = TileMode.None;
            imgBrush.ViewportUnits = BrushMappingMode.RelativeToBoundingBox;
            // A 1.0 by 1.0 viewport maps the image once over the whole area.
            imgBrush.Viewport = new Rect(0, 0, 1.0, 1.0);
           
        }



        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            // If nothing was picked, imgSource is still null and so is the result.
            SelectedImageSource = imgSource;
            this.Hide();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            SelectedImageSource = null;
            this.Hide();
        }

        private void btnOpenFile_Click(object sender, RoutedEventArgs e)
        {
            // Configure open file dialog box
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = "*.png";
            // The dialog starts in the application's data root folder.
            dlg.InitialDirectory = AppConfig.DataRootPath;
            dlg.Filter = "Image File (*.png,*.jpg,*.gif,*.bmp)|*.png;*.jpg;*.gif;*.bmp|(All Files (*.*)|*.*";
            // Show open file dialog box
            Nullable<bool> result = dlg.ShowDialog(this);

            // Process open file dialog box results
            if (result == true)
            {
                // A file that cannot be decoded as an image is reported and leaves the choice as
                // it was.
                try
                {
                    BitmapImage imgSource = new BitmapImage(new Uri(dlg.FileName));
                    imgBrush.ImageSource = imgSource;
                    // The local variable hides the field, so "this." is needed to store the
                    // choice.
                    this.imgSource = imgSource;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void btnRereadImages_Click(object sender, RoutedEventArgs e)
        {
            UpdateImages(ImagePath);
        }
    }
}
