using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace ZalriLor.Models
{
    /// <summary>
    /// Used to Read an Output XML File
    /// </summary>
    public static class MPTXMLReader
    {
        /// <summary>
        /// Opens an Open Dialog window to select a file to open
        /// </summary>
        /// <returns>The file name of the selected file or if there was an error/nothing was opened, returns null</returns>
        private static string QueryUserForOpenFileName()
        {
            // Create a dialog to open a file.
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.RestoreDirectory = true;
            fileDialog.Filter = "xml Files: | *.xml";
            fileDialog.Title = "Open...";

            // If the user cancels the dialog, return null;
            bool? userClickedOk = fileDialog.ShowDialog();
            // ShowDialog gives null or false when cancelled; only true yields a path.
            if (userClickedOk == true)
            {
                return fileDialog.FileName;
            }

            return null;
        }

        /// <summary>
        /// Reads the output xml file selected by the user and returns it
        /// </summary>
        public static Models.XML.ecu ReadOutputFile()
        {
            // Placeholder; ReadXML replaces it with the deserialized object.
            Models.XML.ecu from = new Models.XML.ecu();

            string filename = QueryUserForOpenFileName();
            // A cancelled dialog returns null rather than an empty ecu.
            if (filename == null)
                return null;

            ReadXML<Models.XML.ecu>(ref from, filename);

            return from;
        }

        public static ObservableCollection<HardwareConfiguration> ReadHWConfigurations()
        {
            // The configuration list is read from a fixed location taken from Global; a missing or
            // malformed file throws from ReadXML.
            string HWConfigFilePath = Path.Combine(Global.HWConfigXMLFolderPath, Global.HWConfigXMLFileName);

            ObservableCollection<HardwareConfiguration> list = new ObservableCollection<HardwareConfiguration>();
            ReadXML<ObservableCollection<HardwareConfiguration>>(ref list, HWConfigFilePath);

            return list;
        }

        private static void ReadXML<T>(ref T ReadFile, string XMLFile)
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(T));

            // DTDs are ignored and no resolver is set, so no external entities or references are
            // fetched while reading.
            using (StreamReader stream = new StreamReader(XMLFile, Encoding.GetEncoding("UTF-8")))
            using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings() { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            {
                // Replaces the caller's object; the file's root must match the serialized form of
                // T.
                ReadFile = (T)deserializer.Deserialize(reader);
            }
        }
    }
}
