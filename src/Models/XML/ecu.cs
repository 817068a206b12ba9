using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;

namespace ZalriLor.Models.XML
{
    /// <summary>
    /// Represents an ECU (A logic container and a configuration)
    /// </summary>
    public class ecu : IEquatable<ecu>
    {
        /// <summary>
        /// Hardware ID of the configuration
        /// </summary>
        public string hwid { get; set; }

        /// <summary>
        /// Software ID of the logic container
        /// </summary>
        public uint? swid { get; set; }

        /// <summary>
        /// Collection of logic lines stored as an xml element
        /// </summary>
        [XmlElement]
        public List<location> location { get; set; }

        /// <summary>
        /// Creates a deep copy of ECU
        /// </summary>
        /// <param name="ECU">ECU to create a new one from</param>
        public ecu(ecu ECU)
        {
            // ECU.location must not be null; each location is copied through its own copy
            // constructor.
            this.hwid = ECU.hwid;
            this.swid = ECU.swid;

            this.location = new List<location>();
            foreach (var loc in ECU.location)
            {
                this.location.Add(new location(loc));
            }
        }

        /// <summary>
        /// Creates an empty ECU
        /// </summary>
        public ecu()
        {
            this.location = new List<location>();
        }

        /// <summary>
        /// Creates an ECU object from a config and logic container object
        /// </summary>
        /// <param name="Config">Configuration to read hwid and swid from</param>
        /// <param name="Logic">Logic Container to read lines from</param>
        /// <returns></returns>
        public ecu GetECU(HardwareConfiguration Config, ObservableCollection<LogicLine> Logic)
        {
            // hwid holds four upper-case hex digits, so HWID 0x2A becomes "002A", which SetECU
            // parses back as base 16. The instance this is called on is not read.
            ecu ecu = new ecu() { hwid = Config.HWID.ToString("X4"), swid = Config.SWID };

            // One address per byte, counting up from EEPROMStartAddress.
            uint currentaddress = Config.EEPROMStartAddress;

            uint blocknumber = 0;
            uint blockbyte = 0;
            string label;

            // Loop through all lines and add them to the ecu in 4 byte chunks
            foreach (LogicLine logic in Logic)
            {
                // Byte numbering restarts at 0 for each line; blocknumber counts lines, giving
                // labels like "Block 0001 Byte 0003".
                blockbyte = 0;
                label = "Block " + blocknumber.ToString("X4") + " Byte ";

                 // Big-endian: HexCode 0x12345678 starting at 0x100 is stored as 0x12 at 0x100,
                 // 0x34 at 0x101, 0x56 at 0x102 and 0x78 at 0x103. Only the first byte carries the
                 // comment, which is where SetECU reads it back.
                 ecu.location.Add(new location() { startAddress = currentaddress, endAddress = currentaddress, label = label + blockbyte.ToString("X4"), value = (byte)((logic.HexCode & 0xFF000000) >> 24), comment = logic.Comment });
                    currentaddress++;
                    blockbyte++;
                ecu.location.Add(new location() { startAddress = currentaddress, endAddress = currentaddress, label = label + blockbyte.ToString("X4"), value = (byte)((logic.HexCode & 0x00FF0000) >> 16) });
                    currentaddress++;
                    blockbyte++;
                ecu.location.Add(new location() { startAddress = currentaddress, endAddress = currentaddress, label = label + blockbyte.ToString("X4"), value = (byte)((logic.HexCode & 0x0000FF00) >> 8) });
                    currentaddress++;
                    blockbyte++;
                ecu.location.Add(new location() { startAddress = currentaddress, endAddress = currentaddress, label = label + blockbyte.ToString("X4"), value = (byte)((logic.HexCode & 0x000000FF)) });
                    currentaddress++;
                    blockbyte++;

                // Move to next block
                blocknumber++;
            }

            // With N lines, the terminator fills the next four addresses, for 4N+4 locations in
            // total. Its zero bytes decode to HexCode 0, which SetECU drops.
            blockbyte = 0;
            label = "Block " + blocknumber.ToString("X4") + " Byte ";

            // Add the 4 byte NOOP command as a terminator
                ecu.location.Add(new location() { startAddress = currentaddress, endAddress = currentaddress, label = label + blockbyte.ToString("X4"), value = 0 });
                currentaddress++;
                blockbyte++;
            ecu.location.Add(new location() { startAddress = currentaddress, endAddress = currentaddress, label = label + blockbyte.ToString("X4"), value = 0 });
                currentaddress++;
                blockbyte++;
            ecu.location.Add(new location() { startAddress = currentaddress, endAddress = currentaddress, label = label + blockbyte.ToString("X4"), value = 0 });
                currentaddress++;
                blockbyte++;
            ecu.location.Add(new location() { startAddress = currentaddress, endAddress = currentaddress, label = label + blockbyte.ToString("X4"), value = 0 });

            return ecu;
        }

        /// <summary>
        /// Sets Config and Logic to be equivalent to the Logic really stored in this ECU object
        /// </summary>
        /// <param name="Config">The reference to the configuration object in which to set all of the information (Cannot be null)</param>
        /// <param name="Logic">The reference to the logic container (Can be null)</param>
        public void SetECU(ref HardwareConfiguration Config, ref ObservableCollection<LogicLine> Logic)
        {
            // Attempt to Find the matching Hardware Configuration
            Config = Global.AllHWConfigs.AllHardwareConfigurations.FirstOrDefault(x => x.HWID == Convert.ToUInt32(this.hwid, 16));

            // The incoming Logic is discarded and replaced. Config becomes null when no
            // configuration has a matching HWID.
            Logic = new ObservableCollection<LogicLine>();
            // Reads groups of four locations, combined big-endian as GetECU wrote them. The count
            // must be a multiple of 4, or the last group indexes past the end.
            for (int i = 0; i < location.Count; i += 4)
            {
                LogicLine line = new LogicLine() { HexCode = 0, Comment = this.location[i].comment };
                // A null value makes the shifted result null, and the uint cast then throws
                // InvalidOperationException.
                line.HexCode += (uint)(this.location[i].value << 24);
                line.HexCode += (uint)(this.location[i+1].value << 16);
                line.HexCode += (uint)(this.location[i + 2].value << 8);
                line.HexCode += (uint)(this.location[i + 3].value);
                // Decoding re-encodes HexCode from the resulting fields. Any line that encodes to
                // 0 is dropped, not only the trailing terminator.
                line.LoadFromHexCode(line.HexCode);
                line.UniqueIndex = Global.UniqueID;
                // Add the line if it isnt a terminator
                if (line.HexCode != 0)
                    Logic.Add(line);
            }
        }

        #region IEquatable<ecu> Members

        public bool Equals(ecu other)
        {
            if (this.hwid != other.hwid)
                return false;

            if (this.swid != other.swid)
                return false;

            if (this.location != null && other.location == null)
                return false;

            if (this.location.Count != other.location.Count)
                return false;

            // Locations are compared in order, so the same bytes in a different order count as
            // different.
            for (int i = 0; i < this.location.Count; i++)
                if (!this.location[i].Equals(other.location[i]))
                    return false;

            return true;
        }

        #endregion
    }
}
