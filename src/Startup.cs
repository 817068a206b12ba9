/*
 * Serves as the program entry point. It makes sure the hardware configuration folder exists and
 * exits with a message if the configuration file is missing. It then loads all hardware
 * configurations and operators before the WPF application is created and run.
 */
using System;
using System.Windows;
using System.IO;

namespace ZalriLor
{
    class Startup
    {
        /// <summary>
        /// WPF requires the main thread to be a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Directory.CreateDirectory(Global.HWConfigXMLFolderPath);

            if (!File.Exists(Path.Combine(Global.HWConfigXMLFolderPath, Global.HWConfigXMLFileName)))
            {
                MessageBox.Show("No hardware configurations found! I'm going to close now...", "Yikes!", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            Global.AllHWConfigs.ReadAllConfigurations();
            Models.OperatorHelper.LoadAllOperators();

            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
