using System;

namespace ZalriLor.Models.XML
{
    /// <summary>
    /// Represents a single byte in the EEPROM (four of them make up a single line of logic)
    /// </summary>
    public class location : IEquatable<location>
    {
        /// <summary>
        /// Label of this byte
        /// </summary>
        public string label { get; set; }

        /// <summary>
        /// Data type of this address (always Byte)
        /// </summary>
        public dataType dataType { get; set; }

        /// <summary>
        /// Start address in the EEPROM
        /// </summary>
        public uint startAddress { get; set; }

        /// <summary>
        /// End address in the EEPROM
        /// </summary>
        public uint endAddress { get; set; }

        /// <summary>
        /// The value in the EEPROM that will be stored here
        /// </summary>
        public byte? value { get; set; }

        /// <summary>
        /// value that describes what rights this program has to access this block (not used)
        /// </summary>
        public string access { get; set; }

        /// <summary>
        /// Sets constraints on this block (not used)
        /// </summary>
        public constraint constraint { get; set; }

        /// <summary>
        /// User notes about this line
        /// </summary>
        public string comment { get; set; }

        /// <summary>
        /// Creates a deep copy of this location
        /// </summary>
        /// <param name="Location">The location to copy</param>
        public location(location Location)
        {
            // dataType and constraint are assigned by reference, so the copy shares those objects
            // with Location.
            this.label = Location.label;
            this.dataType = Location.dataType;
            this.startAddress = Location.startAddress;
            this.endAddress = Location.endAddress;
            this.value = Location.value;
            this.access = Location.access;
            this.constraint = Location.constraint;
            this.comment = Location.comment;
        }

        /// <summary>
        /// Creates a new Location object with empty comments, dataType as BYTE, NULL contraints, and ReadWrite access
        /// </summary>
        public location()
        {
            // These defaults are written into the XML for every byte: "Byte" data type, "Null"
            // constraint, ReadWrite access and an empty comment.
            this.dataType = new dataType() { type = "Byte" };
            this.constraint = new constraint() { type = "Null" };
            this.access = "ReadWrite";
            this.comment = "";
            // null means the byte has no value yet; SetECU cannot decode a group that contains
            // one.
            this.value = null;
        }

        #region IEquatable<location> Members

        public bool Equals(location other)
        {
            if (this.label != other.label)
                return false;
            if (this.dataType != other.dataType)
                return false;
            if (this.startAddress != other.startAddress)
                return false;
            if (this.endAddress != other.endAddress)
                return false;
            // Two nulls match, while null and 0 do not.
            if (this.value != other.value)
                return false;
            if (this.access != other.access)
                return false;
            if (this.constraint != other.constraint)
                return false;
            if (this.comment != other.comment)
                return false;
            return true;
        }

        #endregion
    }
}
