using System;
using System.Windows.Forms;

namespace EventsManagerStatus.Example
{
    /// <summary>
    /// Starts the example host. The data folder is its one setting: the first argument, else the
    /// STATUS_DATA_FOLDER environment variable, else the Data folder beside the program.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                selmcrmi.Config.DataFolder = args[0];
            }
            Application.EnableVisualStyles();
            Application.Run(new HostWindow(selmcrmi.Config.DataFolder));
        }
    }
}
