/*
 * Registers code-page encodings, applies the application configuration and runs the main form on
 * an STA thread.
 */
using System;
using System.Windows.Forms;

namespace dreambook
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

            ApplicationConfiguration.Initialize();
            Application.Run(new MainForm());
        }
    }
}
