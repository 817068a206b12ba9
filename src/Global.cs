using System;
using System.Collections.ObjectModel;
using System.IO;
using ZalriLor.Models;

namespace ZalriLor
{
    /// <summary>
    /// State shared by the whole program: the hardware configuration file, the configurations read
    /// from it, the open and last saved controllers and the operator list.
    /// </summary>
    public static class Global
    {
        public static string HWConfigXMLFolderPath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HWConfig");

        public static string HWConfigXMLFileName { get; set; } = "HWConfigurations.xml";

        public static HardwareConfigurations AllHWConfigs { get; set; } = new HardwareConfigurations();

        public static IOController ActiveIOController { get; set; }

        /// <summary>
        /// Starts empty, so the first Open or close compares the document with an empty one.
        /// </summary>
        public static IOController LastSavedIOController { get; set; } = new IOController();

        /// <summary>
        /// Filled by OperatorHelper.LoadAllOperators
        /// </summary>
        public static ObservableCollection<Operator> Operators { get; set; }

        private static int _uniqueid;
        /// <summary>
        /// Gives the next number on every read, so each logic line and its LogicSequence share an ID no other line has
        /// </summary>
        public static int UniqueID { get { return _uniqueid++; } }
    }
}
