using System.Windows.Controls;

namespace BraneTia
{
    /// <summary>
    /// MainWindow의 판서 보드 (drawingCanvas)
    /// </summary>
    public partial class MyBoardControl : UserControl
    {
        public MyBoardControl()
        {
            InitializeComponent();
        }
    }
}
