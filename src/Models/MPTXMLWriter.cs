using System.IO;
using System.Text;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace ZalriLor.Models
{
    /// <summary>
    /// Writes an ecu to an XML file chosen by the user.
    /// </summary>
    public static class MPTXMLWriter
    {
        /// <summary>
        /// Opens a save dialog window and writes an ecu.xml compatible .xml file with the proper studio parameter settings
        /// </summary>
        /// <param name="ECUToWrite">The ecu to write as an XML file (a confirguration and a logic container)</param>
        /// <returns></returns>
        public static bool WriteFile(Models.XML.ecu ECUToWrite)
        {
            // Create a dialog to save a file.
            string filename = QueryUserForSaveFileName();
            // Returns false without writing anything when the dialog is cancelled.
            if (filename == null)
                return false;

            XmlSerializer serializer = new XmlSerializer(typeof(Models.XML.ecu));

            var nss = new XmlSerializerNamespaces();
            // An empty prefix and namespace keep XmlSerializer from emitting the xsi and xsd
            // declarations on the root.
            nss.Add("", "");

            // Append is false, so an existing file is overwritten.
            using (StreamWriter stream = new StreamWriter(filename, false, Encoding.GetEncoding("UTF-8")))
            {
                serializer.Serialize(stream, ECUToWrite, nss);
            }

            return true;
        }

        /// <summary>
        /// Opens a Save Dialog window to select a location to save a file
        /// </summary>
        /// <returns>The file name of the saved file or if there was an error/nothing was saved, returns null</returns>
        private static string QueryUserForSaveFileName()
        {
            // Create a dialog to save a file.
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.RestoreDirectory = true;
            fileDialog.Filter = "xml Files: | *.xml";
            fileDialog.Title = "Save File As...";

            // If the user cancels the dialog, return null;
            bool? userClickedOk = fileDialog.ShowDialog();
            // Only true counts as confirmation; null and false both mean no file.
            if (userClickedOk == true)
            {
                // Save document
                return fileDialog.FileName;
            }

            return null;
        }
    }
}
