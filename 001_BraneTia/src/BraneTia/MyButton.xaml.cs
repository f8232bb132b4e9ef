using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace BraneTia
{
	/// <summary>
	/// Interaction logic for MyButton.xaml
	/// </summary>
	public partial class MyButton : UserControl
	{
		/// <summary>
		/// Only an empty grid is laid out; no button behavior is defined here.
		/// </summary>
		public MyButton()
		{
			this.InitializeComponent();
			
			// Insert code required on object creation below this point.
		}
    }
}
