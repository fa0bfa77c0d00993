using System;
using System.Windows.Forms;

namespace UrlDownLoader
{
    /// <summary>
    /// The start of the program: runs the main window.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] argv)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm.MainWindow());
            return 0;
        }
    }
}
