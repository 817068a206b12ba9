/*
 * Describes one hardware configuration: Name, Version, HWID, an optional SWID, an
 * EEPROMStartAddress, an ArraySize and a ListOfVariables. ValidConfiguration reports whether the
 * identity and size values are filled in. The copy constructor rebuilds each variable through the
 * copy constructor for its variable type. Equals compares only the scalar properties and skips
 * Variables, so two configurations whose variable lists differ still count as equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalriLor.Models
{
    [Serializable]
    public class HardwareConfiguration : IEquatable<HardwareConfiguration>
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public uint HWID { get; set; }
        public uint? SWID { get; set; }
        public uint EEPROMStartAddress { get; set; }
        public uint ArraySize { get; set; }
        public ListOfVariables Variables { get; set; }

        /// <summary>
        /// Empty or null Name or Version, or a zero HWID or ArraySize, makes the configuration
        /// invalid; SWID and EEPROMStartAddress are not checked, so a default-constructed instance
        /// is invalid until these four are set.
        /// </summary>
        public bool ValidConfiguration 
        { 
            get
            {
                if (Name == "" || Name == null) return false;
                if (Version == "" || Version == null) return false;
                if (HWID == 0) return false;
                if (ArraySize == 0) return false;
                return true;
            }
        }

        #region Constructors

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="Config"></param>
        public HardwareConfiguration(HardwareConfiguration Config)
        {
            this.Name = Config.Name;
            this.Version = Config.Version;
            this.HWID = Config.HWID;
            this.SWID = Config.SWID;
            this.EEPROMStartAddress = Config.EEPROMStartAddress;
            this.ArraySize = Config.ArraySize;

            // The copy regroups variables by type, with all Physical ones first, then CAN, then
            // Temp, so its order can differ from the source's; a variable whose VariableType is
            // none of these three is not copied.
            this.Variables = new ListOfVariables();
            foreach(PhysicalVariable PV in Config.Variables.Where(x => x.VariableType == VariableArrayType.Physical))
            {
                this.Variables.Add(new PhysicalVariable(PV));
            }
            foreach (CANVariable CV in Config.Variables.Where(x => x.VariableType == VariableArrayType.CAN))
            {
                this.Variables.Add(new CANVariable(CV));
            }
            foreach (TempVariable TV in Config.Variables.Where(x => x.VariableType == VariableArrayType.Temp))
            {
                this.Variables.Add(new TempVariable(TV));
            }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public HardwareConfiguration()
        {
            this.Name = "";
            this.Version = "";
            this.HWID = 0;
            // SWID starts at 0 rather than null, which matters to Equals below.
            this.SWID = 0;
            this.EEPROMStartAddress = 0;
            this.ArraySize = 0;
            this.Variables = new ListOfVariables();
        }

        #endregion Constructors

        #region Equality Comparison
        public bool Equals(HardwareConfiguration other)
        {
            // compare all known values (e.g. all properties.. for comparing two instances) 
            if (this.Name != other.Name) { return false; } //check Name
            if (this.Version != other.Version) { return false; } //check Version
            if (this.HWID != other.HWID) { return false; } //check HWID
            // SWID is nullable, so a null SWID and a SWID of 0 count as different.
            if (this.SWID != other.SWID) { return false; } //check SWID
            if (this.EEPROMStartAddress != other.EEPROMStartAddress) { return false; } //check EEPROMStartAddress
            if (this.ArraySize != other.ArraySize) { return false; } //check ArraySize
            //Skip the Variables List
            return true;
        }
        #endregion Equality Comparison
    }
}
