using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;

namespace BraneTia
{
    /// <summary>
    /// 원본 App 클래스 파일에서 App 클래스 선언만 partial로 수정
    /// and add NewInstance Code
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// New Instance Run
        /// </summary>
        /// <param name="e"></param>
        protected override void OnStartup(StartupEventArgs e)
        {
            // The -RegisterSvc switch only starts the input service and exits; no window or
            // localization is set up in that run.
            if (e.Args.Length > 0 && e.Args[0] == "-RegisterSvc")
            {
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.FileName = "net";
                process.StartInfo.Arguments = "start EduPen7InputService";
                process.Start();
                // Waits until "net start" has finished, so the message tells how it ended.
                process.WaitForExit();
                
                MessageBox.Show(process.ExitCode == 0 ? "registered EduPen7 Event Service" : "failed to register EduPen7 Event Service");

                // Shutdown alone does not stop this method, so the return is needed to skip the
                // rest of startup.
                System.Windows.Application.Current.Shutdown();
                return;
            }

            // Kept in a static property so other code can read the command-line arguments without
            // the event args.
            Args = e.Args;

            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Hooked before base.OnStartup so errors thrown while the startup window is created
            // are also reported.
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            base.OnStartup(e);

            try
            {
                // Resources are loaded from the separate LocalizationResources assembly; if it is
                // missing, Assembly.Load throws and the catch below handles it.
                Localization.LocalizationManager.LocalizationProvider =
                    new Localization.ResourceFileProvider("LocalizationResources.LangLib",
                    System.Reflection.Assembly.Load("LocalizationResources"));

                System.Globalization.CultureInfo englishCulture = new System.Globalization.CultureInfo("en-US");
                Localization.LocalizationManager.SupportedCultures.Add(englishCulture);
                // Keys must be unique: running this block twice would throw on the duplicate key
                // and fall into the catch.
                m_langsDic.Add("en", englishCulture);

                System.Globalization.CultureInfo koreanCulture = new System.Globalization.CultureInfo("ko-KR");
                Localization.LocalizationManager.SupportedCultures.Add(koreanCulture);
                m_langsDic.Add("ko", koreanCulture);

                System.Globalization.CultureInfo japaneseCulture = new System.Globalization.CultureInfo("ja-JP");
                Localization.LocalizationManager.SupportedCultures.Add(japaneseCulture);
                m_langsDic.Add("ja", japaneseCulture);

                System.Globalization.CultureInfo ChinaCulture = new System.Globalization.CultureInfo("zh-CN");
                Localization.LocalizationManager.SupportedCultures.Add(ChinaCulture);
                m_langsDic.Add("zh", ChinaCulture);

                System.Globalization.CultureInfo RuCulture = new System.Globalization.CultureInfo("ru-RU");
                Localization.LocalizationManager.SupportedCultures.Add(RuCulture);
                m_langsDic.Add("ru", RuCulture);

                // The "kz" key is mapped to the ru-RU culture, so the same culture is added to
                // SupportedCultures twice.
                System.Globalization.CultureInfo KzCulture = new System.Globalization.CultureInfo("ru-RU");
                Localization.LocalizationManager.SupportedCultures.Add(KzCulture);
                m_langsDic.Add("kz", KzCulture);

                SetupLanguage();
            }
            catch (Exception ex)
            {
                // Any failure here leaves the cultures added so far registered and the current
                // culture unchanged.
                MessageBox.Show("Localization failed");
            }

        }

        

        /// <summary>
        /// Application Args ( used Application Manager (IAW whtie draw) new instance )
        /// </summary>
        private static string[] m_args; 
        public static string[] Args
        {
            get { return m_args; }
            set { m_args = value; }
        }

        private static Dictionary<string, System.Globalization.CultureInfo> m_langsDic = new Dictionary<string, System.Globalization.CultureInfo>();


        /// <summary>
        /// 언어 초기화
        /// </summary>
        public static void SetupLanguage()
        {
            string m_DefaultLang = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            
            // The system language read above is not used; the language is the one chosen in the
            // settings window, an index into SupportedCultures (AppConfig.LanguageIndex).
            Localization.LocalizationManager.CurrentCulture = Localization.LocalizationManager.SupportedCultures[AppConfig.LanguageIndex];
        }


        /// <summary>
        /// Shows unhandled exceptions of the application domain
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = (Exception)e.ExceptionObject;

            // ExceptionObject is cast to Exception, which throws if a non-Exception object was
            // thrown.
            System.Windows.MessageBox.Show(ex.StackTrace, ex.Message);
        }

        protected void LogException(Exception e)
        {
            // Get current assembly info
            string assemblyLoc = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // Throws if the location contains no backslash, because LastIndexOf returns -1.
            string assemblyFolder = assemblyLoc.Remove(assemblyLoc.LastIndexOf('\\'));

            DateTime dt = DateTime.Now;

            // Create log message
            string logMessage = e.Message + "\n\nStack Trace:\n" + e.StackTrace;

            // Create (unique) log file name
            string logFile = assemblyFolder + "\\" + String.Format("Log-{0}{1:00}{2:00}-{3:00}{4:00}{5:00}.txt",
                dt.Year.ToString(),
                dt.Month,
                dt.Day,
                dt.Hour,
                dt.Minute,
                dt.Second
                );

            // Write log entry
            System.IO.StreamWriter sw = null;
            // Logs written within the same second share a name, so a log is added to the end of
            // the file. Fields are zero-padded, so 2024-1-12 and 2024-11-2 give different names.
            try
            {
                sw = new System.IO.StreamWriter(logFile, true);
                sw.Write(logMessage);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }

    }
}
