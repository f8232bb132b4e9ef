/*
 * Turns a header string into an image for display: a header with a backslash gets the drive image,
 * any other header gets the folder image, and the conversion only works one way.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using Localization;

namespace BraneTia
{
    /// <summary>
    /// Returns a drive image for headers containing a backslash, otherwise a folder image.
    /// </summary>
    [ValueConversion(typeof(string), typeof(bool))]
    public class HeaderToImageConverter : IValueConverter
    {
        /// <summary>
        /// The converter keeps no state, so this one shared instance can serve every binding.
        /// </summary>
        public static HeaderToImageConverter Instance = new
           HeaderToImageConverter();

        public object Convert(object value, Type targetType,
           object parameter, System.Globalization.CultureInfo culture)
        {
            // A header such as "C:\" takes the drive branch; one such as "Documents" has no
            // backslash and falls through to the folder image.
            if ((value as string).Contains("\\"))
            {
                Uri imageUri = new Uri("Resources/Images/diskdrive.png",
                    UriKind.Relative);
                System.Windows.Media.Imaging.BitmapImage image =
                    new System.Windows.Media.Imaging.BitmapImage(imageUri);

                return image;
            }

            Uri folderUri = new Uri("Resources/Images/folder.png",
                    UriKind.Relative);
            System.Windows.Media.Imaging.BitmapImage folderImgSrc =
               new System.Windows.Media.Imaging.BitmapImage(folderUri);

            return folderImgSrc;
        }

        public object ConvertBack(object value, Type targetType,
           object parameter, System.Globalization.CultureInfo culture)
        {
            // Turning an image back into a header is not supported, so any attempt to do so
            // throws.
            throw new NotSupportedException("Cannot convert back");
        }
    }
}
