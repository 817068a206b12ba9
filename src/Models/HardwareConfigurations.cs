using System.Linq;
using System.Collections.ObjectModel;

namespace ZalriLor.Models
{
    public class HardwareConfigurations
    {
        /// <summary>
        /// Is a public field, so ReadAllConfigurations swaps in a new collection. Anyone bound to
        /// or holding the old collection sees no update.
        /// </summary>
        public ObservableCollection<HardwareConfiguration> AllHardwareConfigurations;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public HardwareConfigurations()
        {
            this.AllHardwareConfigurations = new ObservableCollection<HardwareConfiguration>();
        }

        /// <summary>
        /// Reads all of the Hardware Configurations from XML.
        /// </summary>
        public void ReadAllConfigurations()
        {
            this.AllHardwareConfigurations = MPTXMLReader.ReadHWConfigurations();
        }
    }
}
