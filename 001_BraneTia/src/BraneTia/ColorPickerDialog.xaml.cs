/*
 * Live-previews a color choice on a target label. Each change in the picker repaints the label's
 * background, OK keeps the new color, and Cancel puts back the brush saved when ColorTarget was
 * assigned.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Resources;
using Microsoft.Samples.CustomControls;
using Microsoft.Win32;

namespace BraneTia
{
    public partial class ColorPickerDialog : Window
    {
        Brush oldBrush;
        Label mColorTarget;
        public ColorPickerDialog()
        {
            InitializeComponent();
        }
        #region Methods
        public Label ColorTarget
        {
            get { return mColorTarget; }
            set
            {
                // Saves the label's current background before taking the label so Cancel can
                // restore it. ColorTarget must be set before any color change or button click,
                // because every handler uses it.
                oldBrush = value.Background;
                mColorTarget = value;
            }
        }
        #endregion

        #region EventHandlers

        private void OnSelColorChanged(object sender, RoutedEventArgs e)
        {
            ColorTarget.Background = new SolidColorBrush(cPicker.SelectedColor);
        }
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Undoes all previews made by OnSelColorChanged by restoring the brush captured in the
            // ColorTarget setter.
            ColorTarget.Background = oldBrush;
            DialogResult = false;
        }

        #endregion


    }
}
