/*
 * Edits application settings held in the static AppConfig through a settings window that is hidden
 * instead of closed, so one instance is reused. Each time the window becomes visible,
 * Window_IsVisibleChanged copies the current AppConfig values into its controls. The control
 * handlers then write any change straight back to AppConfig, and a few also apply it to the main
 * window at once. Many handlers return early while the window is not yet loaded, which keeps
 * control values set during XAML loading from overwriting stored settings. SoundDevices builds the
 * audio device list by querying the encoder COM object's source plugins, creating that object on
 * first use.
 */
namespace BraneTia
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Text;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Input;

	using WMEncoderLib;
	using SomeTools.Utils;
	/// <summary>
	/// Interaction logic for ConfigWindow.xaml
	/// </summary>
	public partial class ConfigWindow : Window
	{
		/// <summary>
		/// Created lazily by SoundDevices on the first successful read and then reused by later
		/// reads. It stays null if creation fails.
		/// </summary>
		private WMEncoder Encoder;

		public ConfigWindow()
		{
			this.InitializeComponent();
			// The position of a culture in SupportedCultures is what AppConfig.LanguageIndex
			// stores, so the order of that list gives the stored index its meaning.
			this.cbLocales.ItemsSource = global::Localization.LocalizationManager.SupportedCultures;

			this.Loaded += new RoutedEventHandler(ConfigWindow_Loaded);

			// Closing is redirected so the window instance survives and can be shown again.
			this.Closing += new CancelEventHandler(ConfigWindow_Closing);
		}

		void ConfigWindow_Closing(object sender, CancelEventArgs e)
		{
			this.Visibility = Visibility.Hidden;

			// Without cancelling, the window would really close, and a closed WPF Window cannot be
			// shown again because Show throws InvalidOperationException.
			e.Cancel = true;
		}

		void ConfigWindow_Loaded(object sender, RoutedEventArgs e)
		{
		}

		#region Handler for commands		
		private void cmdbLocale_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
			e.Handled = true;
		}

		private void cmdbLocale_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The index is stored before App.SetupLanguage runs.
			AppConfig.LanguageIndex = this.cbLocales.SelectedIndex;
			App.SetupLanguage();
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
		}

		private void CheckBox_Checked(object sender, RoutedEventArgs e)
		{
			// Sets the same flag from which Window_IsVisibleChanged restores
			// cbNewPageWhenBoardBgSelect.
			AppConfig.NewPageOnBoardBgSelect = true;
		}

		private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
		{
			AppConfig.NewPageOnBoardBgSelect = false;
		}

		private void cbAlwaysTopMost_Checked(object sender, RoutedEventArgs e)
		{
		}

		private void cbAlwaysTopMost_Unchecked(object sender, RoutedEventArgs e)
		{
		}
		#endregion


		private void cmdbAlwaysTopMost_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
			e.Handled = true;
		}

		private void cmdbAlwaysTopMost_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The command parameter is unboxed to bool. A null parameter throws
			// NullReferenceException and a non-bool one throws InvalidCastException. The stored
			// setting and the main window's Topmost are both set, so the change takes effect
			// without a restart.
			AppConfig.AlwaysTopMost = (bool)e.Parameter;

			Application.Current.MainWindow.Topmost = (bool)e.Parameter;
		}

		#region Use Tooltip Info
		private void cbUseToolStrip_Checked(object sender, RoutedEventArgs e)
		{
			// The setting is stored and pushed to the main window. If the main window is not a
			// DrawingWindow, the as cast yields null and the following call throws.
			AppConfig.UseTooltipInfo = true;

			(Application.Current.MainWindow as DrawingWindow).UseTooltipInfo(true);
		}

		private void cbUseToolStrip_Unchecked(object sender, RoutedEventArgs e)
		{
			AppConfig.UseTooltipInfo = false;

			(Application.Current.MainWindow as DrawingWindow).UseTooltipInfo(false);
		}
		#endregion

		private void findDataRootFolder_Click(object sender, RoutedEventArgs e)
		{
			// Before the window is loaded, the click does nothing.
			if (!this.IsLoaded)
			{
				return;
			}

			// The dialog opens at the current data root. Only OK updates the text box and
			// AppConfig, so cancelling leaves both unchanged.
			FolderBrowserDialogEx dlg = new FolderBrowserDialogEx();

			dlg.SelectedPath = AppConfig.DataRootPath;

			if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.tbDataRootFolder.Text = dlg.SelectedPath;

				AppConfig.DataRootPath = dlg.SelectedPath;
			}
		}

		#region Encoding Resolution Index
		private void cbEncodingResolution_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Skips writes while the window is loading, when assigning the initial XAML selection
			// would otherwise overwrite the stored index.
			if (!this.IsLoaded)
			{
				return;
			}

			AppConfig.EncodingResolutionIndex = cbEncodingResolution.SelectedIndex;
		}
		#endregion

		#region Encoding Profile Index
		private void cbEncodingCodec_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!this.IsLoaded)
			{
				return;
			}

			AppConfig.EncodingCodecIndex = cbEncodingCodec.SelectedIndex;
			// The profile is the selected item's Content text, so items must be ComboBoxItems.
			// With no selection the as cast gives null and reading Content throws. Non-string
			// content stores a null profile.
			AppConfig.EncodingProfile = (cbEncodingCodec.SelectedItem as ComboBoxItem).Content as string;
		}
		#endregion

		#region Encoding Framerate
		private void sliderFramerate_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (!this.IsLoaded)
			{
				return;
			}

			// The slider's double is truncated toward zero, for example 29.7 becomes 29.
			AppConfig.EncodingFramerate = (int)this.sliderFramerate.Value;
		}
		#endregion

		#region Encoding Quality
		private void sliderQuality_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
		}
		#endregion

		#region Touch
		private void cbUsedForTouchOnly_Click(object sender, RoutedEventArgs e)
		{
		}

		#region MaxTouchPoints
		private void lbMaxTouchPointsList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!this.IsLoaded)
			{
				return;
			}

			int index = lbMaxTouchPointsList.SelectedIndex;
			AppConfig.MaxTouchPoints = 2 + index * 2;
		}
		#endregion

		#region IsTouchRotateEnabled
		private void cbIsTouchRotateEnabled_Checked(object sender, RoutedEventArgs e)
		{
			AppConfig.IsTouchRotateEnabled = true;
		}

		private void cbIsTouchRotateEnabled_Unchecked(object sender, RoutedEventArgs e)
		{
			AppConfig.IsTouchRotateEnabled = false;
		}
		#endregion
		#endregion

		#region Eraser Size
		private void sliderEraserMin_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (!this.IsLoaded)
			{
				return;
			}

			// Each eraser slider value is truncated to int before storing, for example 12.9
			// becomes 12.
			AppConfig.EraserSizeMin = (int)e.NewValue;
		}

		private void sliderEraserSizeStep_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (!this.IsLoaded)
			{
				return;
			}

			AppConfig.EraserSizeStep = (int)e.NewValue;
		}

		private void sliderHandEraserSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (!this.IsLoaded)
			{
				return;
			}

			AppConfig.HandEraserSize = (int)e.NewValue;
		}
		#endregion

		#region DrawingCanvas Size
		private void sliderCanvasMaxWidth_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// These canvas handlers write AppConfig without the loaded check used above.
			AppConfig.CanvasMaxWidth = (int)e.NewValue;
		}

		private void sliderCanvasMaxHeight_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			AppConfig.CanvasMaxHeight = (int)e.NewValue;
		}

		private void cbCanvasHorizSizeFreeze_Checked(object sender, RoutedEventArgs e)
		{
			AppConfig.CanvasHorizSizeFreeze = true;
		}

		private void cbCanvasHorizSizeFreeze_Unchecked(object sender, RoutedEventArgs e)
		{
			AppConfig.CanvasHorizSizeFreeze = false;
		}

		private void cbCanvasVertSizeFreeze_Checked(object sender, RoutedEventArgs e)
		{
			AppConfig.CanvasVertSizeFreeze = true;
		}

		private void cbCanvasVertSizeFreeze_Unchecked(object sender, RoutedEventArgs e)
		{
			AppConfig.CanvasVertSizeFreeze = false;
		}
		#endregion

		/// <summary>
		/// The event fires on both show and hide, and only the Visible branch reloads controls.
		/// Assigning control values here raises their change handlers, which may write the same
		/// values back to AppConfig.
		/// </summary>
		private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (this.Visibility == System.Windows.Visibility.Visible)
			{
				this.cbLocales.SelectedIndex = AppConfig.LanguageIndex;

				this.cbNewPageWhenBoardBgSelect.IsChecked = AppConfig.NewPageOnBoardBgSelect;
				this.cbAlwaysTopMost.IsChecked = AppConfig.AlwaysTopMost;
				this.cbUseToolStrip.IsChecked = AppConfig.UseTooltipInfo;

				#region Root Data Folder
				this.tbDataRootFolder.Text = AppConfig.DataRootPath;
				#endregion

				#region Vide Capture Settings
				this.cbEncodingResolution.SelectedIndex = AppConfig.EncodingResolutionIndex;
				this.cbEncodingCodec.SelectedIndex = AppConfig.EncodingCodecIndex;
				this.sliderFramerate.Value = AppConfig.EncodingFramerate;
				#endregion

				#region Touch
				// Inverse of the index mapping: 8 gives (8 - 2) / 2 = 3. Integer division maps an
				// odd value such as 5 to index 1, which is shown as 4.
				this.lbMaxTouchPointsList.SelectedIndex = ((AppConfig.MaxTouchPoints) - 2) / 2;
				#endregion

				#region Eraser Size
				this.sliderEraserMin.Value = AppConfig.EraserSizeMin;
				this.sliderEraserSizeStep.Value = AppConfig.EraserSizeStep;
				this.sliderHandEraserSize.Value = AppConfig.HandEraserSize;
				#endregion

				#region DrawingCanvas Size
				sliderCanvasMaxWidth.Value = AppConfig.CanvasMaxWidth;
				sliderCanvasMaxHeight.Value = AppConfig.CanvasMaxHeight;
				cbCanvasHorizSizeFreeze.IsChecked = AppConfig.CanvasHorizSizeFreeze;
				cbCanvasVertSizeFreeze.IsChecked = AppConfig.CanvasVertSizeFreeze;
				#endregion				

				#region Sounds Device
				// The combo box text is set to the stored device name. If an item ends up
				// selected, its Content is overwritten with that stored name.
				this.cbSoundDevice.Text = AppConfig.AudioDevice;

				if (this.cbSoundDevice.SelectedItem != null)
				{
					(this.cbSoundDevice.SelectedItem as ComboBoxItem).Content = AppConfig.AudioDevice;
				}
				#endregion
			}
		}

		/// <summary>
		/// Each read builds a new list and re-enumerates the devices. If the encoder cannot be
		/// created, it shows a message and returns an empty list.
		/// </summary>
		public List<ComboBoxItem> SoundDevices
		{
			get
			{
				List<ComboBoxItem> items = new List<ComboBoxItem>();

				#region Sound Device
				// The CLSID from which the encoder COM object is created.
				System.Guid encoderGuid = new Guid("{632B606A-BBC6-11D2-A329-006097C4E476}");

				try
				{
					if (this.Encoder == null)
					{
						// Creation happens only once, and the exception path covers a COM class
						// that cannot be instantiated.
						this.Encoder = (WMEncoder)Activator.CreateInstance(Type.GetTypeFromCLSID(encoderGuid));
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show("Check to install Windows Media Encoder 9");
					return items;
				}

				//샘플 주소는 http://msdn.microsoft.com/en-us/library/windows/desktop/dd562255(v=vs.85).aspx			

				IWMEncSourcePluginInfoManager encPlgInfoMgr = Encoder.SourcePluginInfoManager;
				IWMEncPluginInfo pPlgInfo;

				// Walks every source plugin and keeps only those with scheme type "DEVICE" and
				// Resources set. For an audio plugin, each resource name from Item(j) becomes one
				// ComboBoxItem.
				for (int i = 0; i < encPlgInfoMgr.Count; i++)
				{
					pPlgInfo = encPlgInfoMgr.Item(i);

					if (pPlgInfo.SchemeType == "DEVICE" && pPlgInfo.Resources)
					{
						for (int j = 0; j < pPlgInfo.Count; j++)
						{
							if (pPlgInfo.MediaType == WMENC_SOURCE_TYPE.WMENC_AUDIO)
							{
								ComboBoxItem deviceItem = new ComboBoxItem();
								deviceItem.Content = pPlgInfo.Item(j);

								items.Add(deviceItem);
							}
						}
					}
				}
				#endregion

				return items;
			}
		}

		#region Sound Device
		private void cbSoundDevice_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The result is null when nothing is selected or the item is not a ComboBoxItem, and
			// AppConfig is then left untouched.
			ComboBoxItem selected = cbSoundDevice.SelectedItem as ComboBoxItem;

			if (selected == null)
			{
				return;
			}

			AppConfig.AudioDevice = selected.Content as string;
		}
		#endregion

		#region Use Ftp To Upload Saved Files
		private void cbUseFtp_Checked(object sender, RoutedEventArgs e)
		{
			// Toggles AppConfig.UseFtp directly from the checkbox.
			AppConfig.UseFtp = true;
		}

		private void cbUseFtp_Unchecked(object sender, RoutedEventArgs e)
		{
			AppConfig.UseFtp = false;
		}
		#endregion
	}
}
