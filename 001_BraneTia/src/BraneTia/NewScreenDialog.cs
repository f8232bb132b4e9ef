/*
 * Modal dialog code-behind; the OK button sets DialogResult true, which closes it.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using UtilsLib;

namespace BraneTia {
	public partial class NewScreenDialog {
		public NewScreenDialog() {
			InitializeComponent();
		}

		/// <summary>
		/// Setting DialogResult only works after ShowDialog.
		/// </summary>
		private void btnOk_OnClick(object sender, RoutedEventArgs e) => this.DialogResult = true;
	}
}
