// Stand-in for the applications that own hwp, doc and ppt documents and print them to XPS (Hangul,
// Microsoft Word, Microsoft PowerPoint), which these machines lack. It knows which application owns a
// document by its extension; asking that application to print fails as starting an automation server
// that is not registered does, so the caller's own error path runs.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace DocumentHosts
{
    public static class DocumentHost
    {
        // REGDB_E_CLASSNOTREG
        private const int ClassNotRegistered = unchecked((int)0x80040154);

        /// <summary>
        /// The application that owns the document: Hangul for .hwp, Microsoft Word for .doc and .docx,
        /// Microsoft PowerPoint for .ppt and .pptx; null for any other document.
        /// </summary>
        public static string OwnerOf(string documentPath)
        {
            switch (Path.GetExtension(documentPath).ToLowerInvariant())
            {
                case ".hwp":
                    return "Hangul";
                case ".doc":
                case ".docx":
                    return "Microsoft Word";
                case ".ppt":
                case ".pptx":
                    return "Microsoft PowerPoint";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Has the owning application print the document to an XPS file. None of these applications
        /// is installed here, so this throws a COMException saying which one is missing.
        /// </summary>
        public static void PrintToXps(string documentPath, string xpsPath)
        {
            string owner = OwnerOf(documentPath);
            if (owner == null)
                throw new ArgumentException("No application prints " + Path.GetFileName(documentPath) + " to XPS.", "documentPath");

            throw new COMException(owner + " is not installed.", ClassNotRegistered);
        }
    }
}
