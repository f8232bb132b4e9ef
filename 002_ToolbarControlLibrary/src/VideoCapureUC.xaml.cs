using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ToolbarControlLibrary
{
    /// <summary>
    /// VideoCapureUC.xaml 的互動邏輯
    /// </summary>
    public partial class VideoCapureUC : UserControl
    {
        /// <summary>
        /// Created once on first load and kept, so reloading the control re-adds the same presenter
        /// instead of building a new one.
        /// </summary>
        private VisualPresenterCtrl visualPresenter;

        public VideoCapureUC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Detaches the presenter from the grid; the field still holds it so that RestorePresenter
        /// (after the save, or the next Loaded) adds it back.
        /// </summary>
        public void PrepareToSave()
        {
            if (visualPresenter != null)
                (Content as Grid).Children.Remove(visualPresenter);
        }

        public VisualPresenterCtrl VideoLayer
        {
            get
            {
                // Assumes the presenter is the grid's first child; throws if index 0 is another
                // element or the grid is empty.
                return (VisualPresenterCtrl)((Grid)Content).Children[0];
            }
        }
            

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            RestorePresenter();
        }

        /// <summary>
        /// Leaves the grid holding this control's own presenter only (a clone's XAML brings a copy).
        /// </summary>
        public void RestorePresenter()
        {
            if (visualPresenter == null)
                {
				visualPresenter = new VisualPresenterCtrl();
                }
            
           (Content as Grid).Children.Clear();
           (Content as Grid).Children.Add(visualPresenter);
        }
    }
}
