using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace BraneTia
{
    /// <summary>
    /// A movie item on the board: a MediaElement (Player) on a black area, played and paused from
    /// code. Only MediaFile is written out with a page, so a loaded page builds its own player and
    /// opens the same file.
    /// </summary>
    public class MediaPlayerCtrl : FrameworkElement
    {
        private readonly MediaElement player = new MediaElement();
        private string mediaFile;

        public MediaPlayerCtrl()
        {
            // Manual, so that Play and Pause drive the player.
            player.LoadedBehavior = MediaState.Manual;
            AddVisualChild(player);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MediaElement Player
        {
            get { return player; }
        }

        /// <summary>
        /// Path of the movie; setting it opens the movie in the player without playing it.
        /// </summary>
        public string MediaFile
        {
            get { return mediaFile; }
            set
            {
                mediaFile = value;
                player.Source = string.IsNullOrEmpty(value) ? null : new Uri(value);
            }
        }

        /// <summary>
        /// Null until the first Play, then running while the movie plays, so that an adorner built
        /// later knows to follow the playback.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DispatcherTimer PositionTimer { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeSpan Position
        {
            get { return player.Position; }
            set { player.Position = value; }
        }

        public void Play()
        {
            player.Play();
            if (PositionTimer == null)
            {
                PositionTimer = new DispatcherTimer();
                PositionTimer.Interval = TimeSpan.FromSeconds(1);
            }
            PositionTimer.Start();
        }

        public void Pause()
        {
            player.Pause();
            if (PositionTimer != null)
                PositionTimer.Stop();
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return player;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            player.Measure(availableSize);
            return player.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            player.Arrange(new Rect(finalSize));
            return finalSize;
        }

        /// <summary>
        /// The black area is drawn beneath the player, and it also makes an item with no movie
        /// yet hit-testable.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Brushes.Black, null, new Rect(RenderSize));
        }
    }
}
