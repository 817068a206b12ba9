/*
 * Describes one operator: its OperatorType, a short key, a longer description, flags telling which
 * operands it uses, and a UniqueID. Equals compares two operators field by field, and the copy
 * constructor builds a duplicate from another instance. Each Not property reads and writes the
 * inverse of the flag it is paired with.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZalriLor.Models
{
    public class Operator : INotifyPropertyChanged, IEquatable<Operator>
    {
        public event PropertyChangedEventHandler PropertyChanged;
        
        public OperatorType Type { get; set; }

        public string DescriptiveKey { get; set; }

        public string VerboseDescription { get; set; }

        public bool UsingB { get; set; }
        
        public bool SettingConst { get; set; }        

        /// <summary>
        /// Stores nothing of its own. Setting NotSettingConst to true sets SettingConst to false,
        /// and the other Not properties below work the same way.
        /// </summary>
        public bool NotSettingConst { get { return !this.SettingConst; } set { this.SettingConst = !value; } }

        public bool UsingBVarAndIndex { get; set; }

        public bool NotUsingBVarAndIndex { get { return !this.UsingBVarAndIndex; } set { this.UsingBVarAndIndex = !value; } }

        public bool UsingBValue { get; set; }

        public bool NotUsingBValue { get { return !this.UsingBValue; } set { this.UsingBValue = !value; } }

        public int UniqueID { get; set; }

        public Operator() { }

        /// <summary>
        /// Copies every stored field except UniqueID, which stays 0 in the copy. Equals therefore
        /// finds the copy equal to its source only when the source's UniqueID is also 0.
        /// </summary>
        public Operator(Operator Op)
        {
            Type = Op.Type;
            DescriptiveKey = Op.DescriptiveKey;
            VerboseDescription = Op.VerboseDescription;
            UsingB = Op.UsingB;
            SettingConst = Op.SettingConst;
            UsingBVarAndIndex = Op.UsingBVarAndIndex;
            UsingBValue = Op.UsingBValue;
        }

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Compares all eight stored properties, with strings compared by content. The Not
        /// properties follow from the others and are not checked.
        /// </summary>
        public bool Equals(Operator other)
        {
            if (this.DescriptiveKey != other.DescriptiveKey) { return false; }
            if (this.Type != other.Type) { return false; }
            if (this.VerboseDescription != other.VerboseDescription) { return false; }
            if (this.UsingB != other.UsingB) { return false; }
            if (this.SettingConst != other.SettingConst) { return false; }
            if (this.UsingBVarAndIndex != other.UsingBVarAndIndex) { return false; }
            if (this.UsingBValue != other.UsingBValue) { return false; }
            if (this.UniqueID != other.UniqueID) { return false; }
            return true;
        }
    }
}
