/*
 * Plays a media file from a path in the window's media element, and stops and clears it when the
 * window closes.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using System.ComponentModel;

namespace BraneTia
{
	/// <summary>
	/// Interaction logic for MediaPlayWindow.xaml
	/// </summary>
	public partial class MediaPlayWindow : Window
	{
		public MediaPlayWindow()
		{
			this.InitializeComponent();
			
			// Insert code required on object creation below this point.
		}

        public void MediaPlay(string path)
        {
            this.mePlayer.Source = new Uri(path);
            // Manual mode lets the Play call below start playback from code.
            this.mePlayer.LoadedBehavior = MediaState.Manual;
            this.mePlayer.Play();

        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Stops only when a source was set, then clears the source either way before the
            // normal closing runs.
            if( mePlayer.Source != null)
            {
                mePlayer.Stop();
            }
            this.mePlayer.Source = null;

            base.OnClosing(e);
        }
    }
}
