/*
 * Keeps per-user program settings as named values in the registry key RegRootKey under the current
 * user. Every property reads or writes its own value through the private GetValue and SetValue
 * overloads. Each call opens the key, creating it if needed, and disposes it after a single
 * access, so nothing is cached and a write is seen by the very next read. A missing value yields
 * the property's default, and that default is not written back.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace BraneTia
{
    /// <summary>
    /// 프로그램 설정. 사용자별로 HKCU\RegRootKey 아래에 저장된다.
    /// </summary>
    public static class AppConfig
    {
        public static string RegRootKey
        {
            get { return "Software\\BraneTia\\EduPen7"; }
        }

        /// <summary>
        /// 실행 파일이 있는 폴더
        /// </summary>
        public static string AppRootPath
        {
            // BaseDirectory normally ends in a separator. TrimEnd strips any trailing '\' or '/',
            // so "C:\App\" becomes "C:\App" and callers can append their own separator.
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'); }
        }

        /// <summary>
        /// 문서와 페이지 파일을 두는 폴더. 없으면 만든다.
        /// </summary>
        public static string DataRootPath
        {
            get
            {
                // The stored value, if present, overrides the default folder, which is EduPen7
                // inside the user's Documents folder.
                string path = GetValue("DataRootPath", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "EduPen7"));
                Directory.CreateDirectory(path);
                return path;
            }
            // Setting the path does not create the folder; the next read of the property does.
            set { SetValue("DataRootPath", value); }
        }

        /// <summary>
        /// In all of these properties the default is returned only while no value exists under that
        /// name. Once a setter has run, the stored value wins, even if it equals the default.
        /// </summary>
        public static bool AlwaysTopMost { get { return GetValue("AlwaysTopMost", false); } set { SetValue("AlwaysTopMost", value); } }
        public static bool UseFtp { get { return GetValue("UseFtp", true); } set { SetValue("UseFtp", value); } }
        public static bool HideRecordButton { get { return GetValue("HideRecordButton", false); } set { SetValue("HideRecordButton", value); } }
        public static bool UseTooltipInfo { get { return GetValue("UseTooltipInfo", true); } set { SetValue("UseTooltipInfo", value); } }
        public static bool UseSplineStrokes { get { return GetValue("UseSplineStrokes", true); } set { SetValue("UseSplineStrokes", value); } }
        public static bool Expander0_IsExpanded { get { return GetValue("Expander0_IsExpanded", false); } set { SetValue("Expander0_IsExpanded", value); } }
        public static bool Expander1_IsExpanded { get { return GetValue("Expander1_IsExpanded", false); } set { SetValue("Expander1_IsExpanded", value); } }
        public static int MaxTouchPoints { get { return GetValue("MaxTouchPoints", 2); } set { SetValue("MaxTouchPoints", value); } }
        public static bool IsTouchRotateEnabled { get { return GetValue("IsTouchRotateEnabled", false); } set { SetValue("IsTouchRotateEnabled", value); } }
        public static int EraserSizeMin { get { return GetValue("EraserSizeMin", 10); } set { SetValue("EraserSizeMin", value); } }
        public static int EraserSizeStep { get { return GetValue("EraserSizeStep", 10); } set { SetValue("EraserSizeStep", value); } }
        public static int HandEraserSize { get { return GetValue("HandEraserSize", 60); } set { SetValue("HandEraserSize", value); } }
        public static bool CanvasHorizSizeFreeze { get { return GetValue("CanvasHorizSizeFreeze", false); } set { SetValue("CanvasHorizSizeFreeze", value); } }
        public static bool CanvasVertSizeFreeze { get { return GetValue("CanvasVertSizeFreeze", false); } set { SetValue("CanvasVertSizeFreeze", value); } }
        public static int CanvasMaxWidth { get { return GetValue("CanvasMaxWidth", 5000); } set { SetValue("CanvasMaxWidth", value); } }
        public static int CanvasMaxHeight { get { return GetValue("CanvasMaxHeight", 5000); } set { SetValue("CanvasMaxHeight", value); } }
        public static int LanguageIndex { get { return GetValue("LanguageIndex", 1); } set { SetValue("LanguageIndex", value); } }
        public static bool NewPageOnBoardBgSelect { get { return GetValue("NewPageOnBoardBgSelect", false); } set { SetValue("NewPageOnBoardBgSelect", value); } }
        public static int EncodingResolutionIndex { get { return GetValue("EncodingResolutionIndex", 0); } set { SetValue("EncodingResolutionIndex", value); } }
        public static int EncodingCodecIndex { get { return GetValue("EncodingCodecIndex", 0); } set { SetValue("EncodingCodecIndex", value); } }
        public static string EncodingProfile { get { return GetValue("EncodingProfile", ""); } set { SetValue("EncodingProfile", value); } }
        public static int EncodingFramerate { get { return GetValue("EncodingFramerate", 15); } set { SetValue("EncodingFramerate", value); } }
        public static string AudioDevice { get { return GetValue("AudioDevice", ""); } set { SetValue("AudioDevice", value); } }
        public static string FtpServer { get { return GetValue("FtpServer", "localhost"); } set { SetValue("FtpServer", value); } }
        public static string FtpUser { get { return GetValue("FtpUser", ""); } set { SetValue("FtpUser", value); } }
        public static string FtpPassword { get { return GetValue("FtpPassword", ""); } set { SetValue("FtpPassword", value); } }

        #region Registry
        private static RegistryKey OpenRootKey()
        {
            // The key is opened writable because SetValue uses the same helper.
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(RegRootKey, true);
            // On a fresh account the key does not exist yet, so the first read or write creates
            // it.
            if (regKey == null)
                regKey = Registry.CurrentUser.CreateSubKey(RegRootKey);
            return regKey;
        }

        private static string GetValue(string name, string defaultValue)
        {
            // The stored value must be a registry string for this cast to succeed.
            using (RegistryKey regKey = OpenRootKey())
                return (string)regKey.GetValue(name, defaultValue);
        }

        /// <summary>
        /// bool은 DWORD 1 또는 0으로 저장한다.
        /// </summary>
        private static bool GetValue(string name, bool defaultValue)
        {
            // A true default becomes 1 before the lookup. A stored DWORD of 0 reads as false, and
            // any other number reads as true.
            return GetValue(name, defaultValue ? 1 : 0) != 0;
        }

        private static int GetValue(string name, int defaultValue)
        {
            // The stored value must be a DWORD, which RegistryKey returns as a boxed int.
            using (RegistryKey regKey = OpenRootKey())
                return (int)regKey.GetValue(name, defaultValue);
        }

        private static void SetValue(string name, object value)
        {
            // Without this step RegistryKey.SetValue would store the bool as the string "True" or
            // "False", which the int cast in GetValue could not read.
            if (value is bool)
                value = (bool)value ? 1 : 0;
            // RegistryKey.SetValue picks the kind from the object: an int is stored as a DWORD and
            // a string as a registry string, which matches the two readers above.
            using (RegistryKey regKey = OpenRootKey())
                regKey.SetValue(name, value);
        }
        #endregion
    }
}
