// Stand-in for the outside Localization library (no registry serves it): only the members EduPen7 calls.
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Localization
{
    /// <summary>
    /// Holds the provider the application reads its texts from and the culture it reads them in.
    /// </summary>
    public static class LocalizationManager
    {
        private static CultureInfo currentCulture = CultureInfo.CurrentUICulture;

        public static ResourceFileProvider LocalizationProvider { get; set; }

        /// <summary>
        /// A plain list, so the same culture may be added more than once.
        /// </summary>
        public static List<CultureInfo> SupportedCultures { get; } = new List<CultureInfo>();

        /// <summary>
        /// Setting it also makes it the UI culture of the calling thread.
        /// </summary>
        public static CultureInfo CurrentCulture
        {
            get { return currentCulture; }
            set
            {
                currentCulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
            }
        }
    }
}
