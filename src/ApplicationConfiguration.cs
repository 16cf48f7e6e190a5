using System.Windows.Forms;

namespace dreambook
{
    /// <summary>
    ///  Provides application-wide Windows Forms initialization.
    /// </summary>
    static class ApplicationConfiguration
    {
        /// <summary>
        ///  Configures WinForms application defaults.
        /// </summary>
        public static void Initialize()
        {
            // Must run before any window is created, since the text rendering default cannot
            // change after the first control exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
#if NETCOREAPP3_0_OR_GREATER
            Application.SetHighDpiMode(HighDpiMode.SystemAware);
#endif
        }
    }
}
