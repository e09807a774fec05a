// Stand-in for the updater program that MessageViewer.Updater starts (/quiet, /checknow,
// /configure <window handle>). There is no update server: it appends the words it was started with
// to Updater.log in the temp folder and, for /checknow and /configure, shows one window saying what
// it was asked. /quiet shows nothing.
using System;
using System.IO;
using System.Windows.Forms;

namespace Updater
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            string words = String.Join(" ", args);
            File.AppendAllText(Path.Combine(Path.GetTempPath(), "Updater.log"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + words + Environment.NewLine);

            string command = args.Length > 0 ? args[0].ToLowerInvariant() : String.Empty;
            if (command == "/checknow")
            {
                MessageBox.Show("Asked to check for updates now. This stand-in has no update server.", "Updater");
            }
            else if (command == "/configure")
            {
                MessageBox.Show("Asked to configure the update options (window " + (args.Length > 1 ? args[1] : "?") + ").", "Updater");
            }
            return 0;
        }
    }
}
