// Stand-in for the outside WpfPropertyGrid library: the arguments of ColorPicker.ColorChanged.
using System;
using System.Windows.Media;

namespace WpfPropertyGrid
{
    public delegate void ColorChangedEventHandler(object sender, ColorChangedEventArgs e);

    public class ColorChangedEventArgs : EventArgs
    {
        public ColorChangedEventArgs(Color color)
        {
            Color = color;
        }

        /// <summary>The picker's new colour, alpha included.</summary>
        public Color Color { get; }
    }
}
