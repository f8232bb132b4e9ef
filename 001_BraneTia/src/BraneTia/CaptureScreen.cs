using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace BraneTia
{
    /// <summary>
    /// Snapshot of the primary screen: ScreenCapture copies it into a GDI bitmap and returns the
    /// bitmap's handle, SaveImageAs writes that bitmap to a file and frees the handle.
    /// </summary>
    public class CaptureScreen
    {
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// The handle is a plain GDI bitmap whatever the format; the file format is chosen when it
        /// is saved. GDI handles fit in 32 bits, so callers may pass it on as an int.
        /// </summary>
        public IntPtr ScreenCapture(ImageFormat format)
        {
            Rectangle bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            using (Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
                }
                return bitmap.GetHbitmap();
            }
        }

        public void SaveImageAs(int hBitmap, string fileName, ImageFormat format)
        {
            IntPtr handle = new IntPtr(hBitmap);
            try
            {
                using (Bitmap bitmap = Image.FromHbitmap(handle))
                {
                    bitmap.Save(fileName, format);
                }
            }
            finally
            {
                DeleteObject(handle);
            }
        }
    }
}
