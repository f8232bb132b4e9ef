using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace BraneTia
{
    /// <summary>
    /// Interaction logic for ScheduleListItem.xaml
    /// </summary>
    public partial class ScheduleListItem : UserControl
    {
        //作成日時
        private DateTime mCreatedTime;

        public string XamlCanvas { get; set; }

        public DateTime CreateTime
        {
            get { return mCreatedTime; }
            set { mCreatedTime = value; }
        }
        /// <summary>
        /// A non-null visual shows a live scaled preview over the icon image; null only hides the
        /// preview and leaves the visual brush pointing at the last visual.
        /// </summary>
        public void SetBrush(Visual v)
        {
            if (v != null)
            {
                // FindName returns null before the template is applied, so each lookup is checked
                // before use.
                Rectangle rc = (Rectangle)this.Template.FindName("rcVisual", this);
                if (rc != null)
                {
                    rc.Visibility = Visibility.Visible;
                }
                VisualBrush vb = (VisualBrush)this.Template.FindName("vbCanvas", this);
                if (vb != null)
                {
                    vb.Stretch = Stretch.Uniform;
                    vb.Visual = v;
                }
            }
            else
            {
                Rectangle rc = (Rectangle)this.Template.FindName("rcVisual", this);
                if (rc != null)
                {
                    rc.Visibility = Visibility.Hidden;
                }
            }
        }





        public ScheduleListItem()
        {
            this.InitializeComponent();
            // Insert code required on object creation below this point.
        }

        private void chkUsage_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void chkUsage_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        private void UsageDays_UnCheckAll(object sender, RoutedEventArgs e)
        {

        }

        private void schedDesc_OnLostFocus(object sender, RoutedEventArgs e)
        {
           
           
        }

        
        
        //アイコンパス
        private string mIconPath;

        /// <summary>
        /// Template parts exist only from here, so icon, time and name set earlier are pushed into
        /// them now.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // A missing or empty icon path is skipped here, as in the IconPath setter; a relative
            // path is taken from the working folder, as File.Exists takes it.
            if (!string.IsNullOrEmpty(this.IconPath) && File.Exists(this.IconPath))
            {
                imgIcon.Source = new BitmapImage(new Uri(System.IO.Path.GetFullPath(this.IconPath)));
            }

            TextBlock tb = (TextBlock)this.Template.FindName("tbCreateTime", this);
            if (tb != null)
            {
                // Uses the current culture's default date and time format.
                tb.Text = mCreatedTime.ToString();
            }

            TextBox t = (TextBox)this.Template.FindName("tbxPageName", this);
            // A template applied again subscribes again; the handler only copies text, so repeats
            // are harmless.
            t.LostFocus += new RoutedEventHandler(tbox_LostFocus);
            t.Text = this.PageName; //Setup page name
        }

        //Stores the text of the page name box as the page name
        void tbox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tbox = sender as TextBox;
            this.PageName = tbox.Text;
        }

        public string PageName { get; set; }


        /// <summary>
        /// Iconのパス
        /// </summary>
        public string IconPath
        {
            get { return mIconPath; }
            // Before the template exists imgIcon is null and the path is only stored for
            // OnApplyTemplate. A missing or empty path clears the picture.
            set
            {
                mIconPath = value;
                if (imgIcon != null)
                {
                    imgIcon.Source = (!string.IsNullOrEmpty(mIconPath) && File.Exists(mIconPath)) ? new BitmapImage(new Uri(System.IO.Path.GetFullPath(mIconPath))) : null;
                }
            }
        }

     
        /// <summary>
        /// アイコンのImage
        /// </summary>
        public Image imgIcon
        {
            get
            {
                if (this.Template == null) return null;

                return (Image)this.Template.FindName("image", this);
            }
        }
        //選択状態
        private bool mIsSelected;

        /// <summary>
        /// 選択状態
        /// </summary>
        public bool IsSelected
        {
            get { return mIsSelected; }
            set 
            { 
                mIsSelected = value;
                // Template is read without a null check, so setting this before the template
                // exists would throw.
                Rectangle rec = (Rectangle)this.Template.FindName("rectangle", this);
                if (rec == null) return;
                // A blue outline marks the selected item; transparent keeps the stroke's space so
                // the layout does not shift.
                if (mIsSelected == true)
                {
                    rec.Stroke = Brushes.RoyalBlue;
                }
                else
                {
                    rec.Stroke = Brushes.Transparent;
                }
            }
        }

       

    }
}
