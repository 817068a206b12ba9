using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using ZalriLor.Interfaces;

namespace ZalriLor.Models
{
    /// <summary>
    /// Represents a single line of logic
    /// </summary>
    public class LogicLine : INotifyPropertyChanged, IEquatable<LogicLine>
    {
        /// <summary>
        /// Event to register for when any of the properties in this instance changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Default size of the array
        /// </summary>
        public const int DEFAULT_ARRAY_SIZE = 64;

        /// <summary>
        /// Upper bound for NumBitsToShift; larger entries are clamped to this value, not rejected.
        /// </summary>
        public const int MAX_SHIFT_ROTATE = 15;

        /// <summary>
        /// The available indecies for (from 0 to the max - 1 for this array) the attached variables
        /// </summary>
        public ObservableCollection<int> AvailableIndicies { get; set; }

        /// <summary>
        /// Gets the list of Operators that are available to be used on A->(Op)->C
        /// </summary>
        public ObservableCollection<Operator> Operators
        {
            get
            {
                return Global.Operators;
            }
            set
            {
                // Replaces the shared Global.Operators list for every LogicLine, not only this
                // one.
                Global.Operators = value;
            }
        }

        private string _comment;
        /// <summary>
        /// Allows the user to write notes about the line
        /// </summary>
        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                _comment = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stored as an int but exposed as a string; the setter parses and validates the text
        /// itself.
        /// </summary>
        private int _numbitstoshift;
        /// <summary>
        /// Gets or sets the number of bits to shift or rotate, limited to the range 0 to MAX_SHIFT_ROTATE.
        /// The B index is updated from this value depending on the operator.
        /// </summary>
        public string NumBitsToShift
        {
            get
            {
                return _numbitstoshift.ToString();
            }
            set
            {
                string temp = value;
                // Empty text means zero, so clearing the entry resets the shift to 0.
                if (temp == "")
                    temp = "0";

                // Anything other than plain digits is dropped with no change and no notification.
                // A digit string beyond int range throws OverflowException from Convert.ToInt32.
                if (EntryIsNumberOnly(temp))
                {
                    int valueasint = Convert.ToInt32(temp);
                    // BIndex is read before the helper runs so it can be passed by ref and
                    // rewritten.
                    int bindex = BIndex;
                    if (valueasint < 0)
                        valueasint = 0;
                    // Clamped to 0..MAX_SHIFT_ROTATE, so "40" is stored as 15.
                    if (valueasint > LogicLine.MAX_SHIFT_ROTATE)
                        valueasint = LogicLine.MAX_SHIFT_ROTATE;

                    _numbitstoshift = valueasint;
                    // Needs _numbitstoshift already updated. The result goes back through the
                    // BIndex setter so that setter's B handling, const handling and encoding also
                    // run.
                    OperatorHelper.UpdateBIndexFromShiftValue(Operator, _numbitstoshift, ref bindex);
                    BIndex = bindex;
                    HandleNotUsingB();
                    HandleConstSet();
                    // Recomputed last, after B and C have been settled by the handlers above.
                    HexCode = CalculateLineHexCode();

                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Unique Index is used to assign an object a unique ID in Collections (like in the LogicEditor Control)
        /// </summary>
        public int UniqueIndex { get; set; }

        private int _arraysize;
        /// <summary>
        /// Gets or sets the size of the array
        /// </summary>
        public int ArraySize
        {
            get
            {
                return _arraysize;
            }
            set
            {
                _arraysize = value;
                // Rebuilds the list as 0..size-1, so 64 gives 0..63; zero or a negative size gives
                // an empty list.
                UpdateAvailableIndicies(value);

                OnPropertyChanged();
                // AvailableIndicies is an auto-property that raises nothing itself, so its
                // replacement is announced here.
                OnPropertyChanged("AvailableIndicies");
            }
        }

        private uint _hexcode;
        /// <summary>
        /// Gets the hex code of the line
        /// </summary>
        public uint HexCode
        {
            get
            {
                return _hexcode;
            }
            set
            {
                // Storing a code does not decode it; Operator and the A/B/C fields keep their
                // values. LoadFromHexCode does the decoding.
                _hexcode = value;
                OnPropertyChanged();
                // HexCodeAsString is derived from HexCode, so it is raised alongside.
                OnPropertyChanged("HexCodeAsString");
            }
        }

        public string HexCodeAsString
        {
            get
            {
                // Eight upper-case hex digits, zero padded: 0x1A shows as "0000001A".
                return HexCode.ToString("X8");
            }
            set
            {
                // Non-hex text throws FormatException. Like HexCode, this leaves the fields
                // undecoded.
                HexCode = Convert.ToUInt32(value, 16);
            }
        }

        private VariableArrayType _avariabletype;
        /// <summary>
        /// The type of variable this line contains at A
        /// </summary>
        public VariableArrayType AVariableType
        {
            get
            {
                return _avariabletype;
            }
            set
            {
                _avariabletype = value;
                // Const operators copy A's new type into B and C. Every field setter re-encodes
                // the line, so HexCode follows the fields after any field change.
                HandleConstSet();
                HexCode = CalculateLineHexCode();

                OnPropertyChanged("ADisplayText");
                OnPropertyChanged();
            }
        }

        private int _aindex;
        /// <summary>
        /// The index of this line at A
        /// </summary>
        public int AIndex
        {
            get
            {
                return _aindex;
            }
            set
            {
                _aindex = value;
                // Order matters: B is cleared for operators without B, then const operators copy A
                // into B and C, and only then is the line encoded.
                HandleNotUsingB();
                HandleConstSet();
                HexCode = CalculateLineHexCode();

                OnPropertyChanged("ADisplayText");
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The display text of the value at A in this line
        /// </summary>
        public string ADisplayText
        {
            get
            {
                // Reads the active controller's configuration, so Global.ActiveIOController must
                // be set when this is bound. Missing entries and entries marked "NOT SUPPORTED"
                // both display as blank.
                var thisvariable = Global.ActiveIOController.Configuration.Variables.FirstOrDefault(x => x.VariableType == AVariableType && x.Index == AIndex);
                if (thisvariable == null) return "";
                if (thisvariable.Description == "NOT SUPPORTED") return "";
                else return thisvariable.Description;
            }
        }

        private VariableArrayType _bvariabletype;
        /// <summary>
        /// The type of variable this line contains at B
        /// </summary>
        public VariableArrayType BVariableType
        {
            get
            {
                return _bvariabletype;
            }
            set
            {
                _bvariabletype = value;
                HexCode = CalculateLineHexCode();

                OnPropertyChanged("BDisplayText");
                OnPropertyChanged();
            }
        }

        private int _bindex;
        /// <summary>
        /// The index of this line at B
        /// </summary>
        public int BIndex
        {
            get
            {
                return _bindex;
            }
            set
            {
                _bindex = value;
                HandleNotUsingB();
                HandleConstSet();
                HexCode = CalculateLineHexCode();

                OnPropertyChanged("BDisplayText");
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The display text of the value at B in this line
        /// </summary>
        public string BDisplayText
        {
            get
            {
                // Same lookup as ADisplayText, applied to B.
                var thisvariable = Global.ActiveIOController.Configuration.Variables.FirstOrDefault(x => x.VariableType == BVariableType && x.Index == BIndex);
                if (thisvariable == null) return "";
                if (thisvariable.Description == "NOT SUPPORTED") return "";
                else return thisvariable.Description;
            }
        }

        private VariableArrayType _cvariabletype;
        public VariableArrayType CVariableType
        {
            get
            {
                return _cvariabletype;
            }
            set
            {
                _cvariabletype = value;
                HexCode = CalculateLineHexCode();

                OnPropertyChanged("CDisplayText");
                OnPropertyChanged();
            }
        }

        private int _cindex;
        /// <summary>
        /// Index on C
        /// </summary>
        public int CIndex
        {
            get
            {
                return _cindex;
            }
            set
            {
                _cindex = value;
                HandleNotUsingB();
                HandleConstSet();
                HexCode = CalculateLineHexCode();

                OnPropertyChanged("CDisplayText");
                OnPropertyChanged();
            }
        }
        public string CDisplayText
        {
            get
            {
                // Same lookup as ADisplayText, applied to C.
                var thisvariable = Global.ActiveIOController.Configuration.Variables.FirstOrDefault(x => x.VariableType == CVariableType && x.Index == CIndex);
                if (thisvariable == null) return "";
                if (thisvariable.Description == "NOT SUPPORTED") return "";
                else return thisvariable.Description;
            }
        }

        private Operator _operator;
        public Operator Operator
        {
            get
            {
                return _operator;
            }
            set
            {
                int bindex = BIndex;

                // Assigned before the helper runs, so the helper sees the new operator. bindex
                // still holds the value from before the change.
                _operator = value;
                OperatorHelper.UpdateBIndexFromShiftValue(_operator, _numbitstoshift, ref bindex);
                BIndex = bindex;
                HandleNotUsingB();
                HandleConstSet();
                HexCode = CalculateLineHexCode();

                OnPropertyChanged();
            }
        }

        private UInt16 _constsetvalue;
        public string ConstSetValue
        {
            get
            {
                return _constsetvalue.ToString();
            }
            set
            {
                string entry = value;
                // Empty text is stored as 0.
                if (entry == "")
                    entry = "0";

                if (EntryIsNumberOnly(entry))
                {
                    // Unlike NumBitsToShift this value is not clamped: a digit string above 65535
                    // throws OverflowException. Non-digit text is ignored.
                    _constsetvalue = Convert.ToUInt16(entry);
                    HexCode = CalculateLineHexCode();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="Line"></param>
        public LogicLine(LogicLine Line)
        {
            // Uses DEFAULT_ARRAY_SIZE rather than the size the source line had.
            InitializeNewLogicLine(Line, new HardwareConfiguration() { ArraySize = DEFAULT_ARRAY_SIZE });
        }

        /// <summary>
        /// Does a deep copy of Line and initializes the array with the array size from HWConfig
        /// </summary>
        /// <param name="Line"></param>
        /// <param name="HWConfig"></param>
        public LogicLine(LogicLine Line, HardwareConfiguration HWConfig)
        {
            InitializeNewLogicLine(Line, HWConfig);
        }

        /// <summary>
        /// Creates a blank LogicLine and initializes the array with the DEFAULT_ARRAY_SIZE size
        /// </summary>
        public LogicLine()
        {
            InitializeNewLogicLine(null, new HardwareConfiguration() { ArraySize = DEFAULT_ARRAY_SIZE });
        }
        private void InitializeNewLogicLine(LogicLine Line, HardwareConfiguration HWConfig)
        {
            if (Line != null)
            {
                // Must be set before every other field, because the field setters call
                // CalculateLineHexCode and the B/const handlers, and all of them dereference
                // Operator. First throws if no operator has the key.
                Operator = Operators.First(p => p.DescriptiveKey == Line.Operator.DescriptiveKey);

                AVariableType = Line.AVariableType;
                AIndex = Line.AIndex;
                BVariableType = Line.BVariableType;
                // For a const-setting operator, HandleConstSet overwrites these B and C values
                // with A's.
                BIndex = Line.BIndex;
                CVariableType = Line.CVariableType;
                CIndex = Line.CIndex;

                ConstSetValue = Line.ConstSetValue;
                // Copied after BIndex. Its setter recomputes BIndex from the shift through the
                // operator helper.
                NumBitsToShift = Line.NumBitsToShift;

                Comment = Line.Comment;
            }
            else
            {
                // Requires Global.Operators to hold at least one entry.
                Operator = Operators[0];
                HexCode = CalculateLineHexCode();
            }

            // Set last on both paths; it only rebuilds AvailableIndicies and leaves the code
            // untouched.
            ArraySize = (int)HWConfig.ArraySize;
        }

        /// <summary>
        /// For const-setting operators, B and C mirror A. The backing fields are written directly
        /// so the B/C setters, which call this method, are not re-entered and no extra encoding
        /// happens. Notifications are raised by hand.
        /// </summary>
        private void HandleConstSet()
        {
            if (this.Operator.SettingConst)
            {
                _bvariabletype = AVariableType;
                _cvariabletype = AVariableType;
                _bindex = AIndex;
                _cindex = AIndex;

                OnPropertyChanged("BVariableType");
                OnPropertyChanged("CVariableType");
                OnPropertyChanged("BIndex");
                OnPropertyChanged("CIndex");
            }
        }

        /// <summary>
        /// When the operator ignores B, B is forced to index 0 of type Physical, so the B part of
        /// the code has a fixed value. Fields are written directly for the same reason as in
        /// HandleConstSet.
        /// </summary>
        private void HandleNotUsingB()
        {
            if (!this.Operator.UsingB)
            {
                _bindex = 0;
                _bvariabletype = VariableArrayType.Physical;

                OnPropertyChanged("BVariableType");
                OnPropertyChanged("BIndex");
            }
        }

        /// <summary>
        /// Layout from the top bit: A type 31-30, B type 29-28, C type 27-26, operator bits 4-2 at
        /// 25-23, A index 22-16. Otherwise operator bit 1 is at 15, B index at 14-8, operator bit 0
        /// at 7 and C index at 6-0. For SETV the constant fills bits 15-0 instead.
        /// </summary>
        private uint CalculateLineHexCode()
        {
            uint lineHexCode = 0;
            // The fields do not overlap, so += acts as OR. A variable type must fit in 2 bits, or
            // it spills into the next field (for A, off the top).
            lineHexCode += (uint)AVariableType << 30;			    //2 Highest bits are A variable type
            lineHexCode += (uint)BVariableType << 28;			    //2 Next bits are B variable type
            lineHexCode += (uint)CVariableType << 26;			    //2 NExt bits are C variable type
            lineHexCode += ((byte)Operator.Type & 0x1Cu) << 21;         //3 next Bits are operator selection ** GET THE UPPER 3 OPERATOR BITS ONLY
            // Indices are masked to 7 bits, so AIndex 130 encodes as 2.
            lineHexCode += ((byte)AIndex & 0x7Fu) << 16;                //7 next bits are A variable index

            // Example with all types and the operator at 0: AIndex 5, BIndex 3 and CIndex 9 give
            // 0x00050309.
            if (this.Operator.Type != OperatorType.SETV)
            {
                lineHexCode += ((byte)Operator.Type & 0x02u) << 14;     //1 Next bit is operator extension ** GET THE 4th OPERATOR BIT ONLY
                lineHexCode += ((byte)BIndex & 0x7Fu) << 8;             //7 next bits are B variable index
                lineHexCode += ((byte)Operator.Type & 0x01u) << 7;      //1 next bit is operator switch ** GET THE LAST OPERATOR BIT ONLY
                lineHexCode += ((byte)CIndex & 0x7Fu);                  //7 Last bits are C variable index
            }
            else
            {
                // The constant fits 16 bits because the backing field is a UInt16.
                lineHexCode += _constsetvalue;                          //16 Bits are just a Setv Constant
            }

            return lineHexCode;
        }

        /// <summary>
        /// Creates a new Logic Line from a given HEX Code
        /// </summary>
        /// <param name="code">HEXCode from which to create a Logic Line</param>
        /// <returns>Returns true if the LogicLine is loaded successfully</returns>
        public bool LoadFromHexCode(uint code)
        {
            // Bits 25-23 all set mark the const form, in which the low 16 bits carry the constant.
            bool settingconst = false;

            // Set to Const Operator if need be (indicated by 0x1C or last 3 bits AND'd to code)
            if ((code >> 21 & 0x1C) == 0x1C)
                settingconst = true;
            
            // If setting const operator, don't do all this crazy stuff for the other indicies
            if (!settingconst)
            {
                // Reassembles the 5-bit operator value from bits 25-23, 15 and 7, the inverse of
                // CalculateLineHexCode.
                uint operatorindex = (code >> 21 & 0x1C);
                operatorindex += code >> 14 & 0x02;
                operatorindex += code >> 7 & 0x01;

                // The operator is set before the indices, so their setters apply the new
                // operator's B and const rules.
                Operator = OperatorHelper.GetOperator((OperatorType)operatorindex, (int)((code >> 8) & 0x7F));

                int numbitstoshift = 0;

                BIndex = (int)((code >> 8) & 0x7F);
                // The shift is derived from the decoded B index and written through
                // NumBitsToShift, whose setter maps it back onto BIndex.
                OperatorHelper.UpdateShiftValueFromBIndex(Operator, ref numbitstoshift, BIndex);
                NumBitsToShift = numbitstoshift.ToString();

                CIndex = (int)((code) & 0x7F);
            } else
            {
                Operator = Operators.FirstOrDefault(p => p.DescriptiveKey == "SETV");

                BIndex = AIndex;
                CIndex = AIndex;

                // Masking to 16 bits makes the ushort cast lossless.
                ConstSetValue = ((ushort)(code & 0xFFFF)).ToString();
            }
        
            // A and the types are decoded last. The AIndex setter reruns the const handling, so B
            // and C end up mirroring the decoded A. Every setter re-encodes, so HexCode is rebuilt
            // from the fields rather than copied from code.
            AIndex = (int)((code >> 16) & 0x7f);
            AVariableType = (VariableArrayType)((code >> 30) & 0x003);
            BVariableType = (VariableArrayType)((code >> 28) & 0x003);
            CVariableType = (VariableArrayType)((code >> 26) & 0x003);

            // Returns true on every path.
            return true;
        }

        /// <summary>
        /// Sets <see cref="AvailableIndicies"/> from 0 to size - 1
        /// </summary>
        /// <param name="size">The size of the array used for <see cref="AvailableIndicies"/></param>
        private void UpdateAvailableIndicies(int size)
        {
            // A new collection is created instead of clearing the old one, so bindings see the
            // change only through the property notification.
            AvailableIndicies = new ObservableCollection<int>();
            for (int i = 0; i < size; i++)
                AvailableIndicies.Add(i);
        }

        /// <summary>
        /// Property Changed Event trigger
        /// </summary>
        /// <param name="name"></param>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #region IEquatable<LogicLine> Members

        /// <summary>
        /// Returns true if every attribute is equal
        /// </summary>
        public bool Equals(LogicLine other)
        {
            // other must not be null. ConstSetValue is not compared on its own; it reaches the
            // comparison through HexCode.
            if (HexCode != other.HexCode)
                return false;
            if (AVariableType != other.AVariableType)
                return false;
            if (AIndex != other.AIndex)
                return false;
            if (BVariableType != other.BVariableType)
                return false;
            if (BIndex != other.BIndex)
                return false;
            if (CVariableType != other.CVariableType)
                return false;
            if (CIndex != other.CIndex)
                return false;
            if (Operator != other.Operator)
                return false;
            if (Comment != other.Comment)
                return false;

            return true;
        }

        #endregion

        private bool EntryIsNumberOnly(string Entry)
        {
            // Accepts only one or more ASCII digits: "", "-1", " 3" and "1.5" are all rejected.
            Regex r = new Regex("^[0-9]+$");
            if (r.IsMatch(Entry))
                return true;
            else
                return false;
        }
    }
}
