using System;
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using ZalriLor.Interfaces;
using ZalriLor.Models;

namespace ZalriLor.Controls
{
    /// <summary>
    /// Interaction logic for LogicSequence.xaml
    /// </summary>
    public partial class LogicSequence : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Each MPT line has a Unique ID so they can be moved in a collection.  This ID refers to that
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Gets or sets the LogicLine's HexCode associated with this instance
        /// </summary>
        public string LineHexCodeDisplayText
        {
            get
            {
                // Every property looks the line up again by UniqueIndex; First throws
                // InvalidOperationException if no line in the active controller's Logic has this
                // ID.
                LogicLine line = Global.ActiveIOController.Logic.First(c => c.UniqueIndex == ID);
                return line.HexCode.ToString("X8");
            }
            set
            {
                LogicLine line = Global.ActiveIOController.Logic.First(c => c.UniqueIndex == ID);
                // Only the stored code changes; the line's fields are not decoded from it. Non-hex
                // text throws FormatException.
                line.HexCode = Convert.ToUInt32(value, 16);
                OnPropertyChanged("LineHexCodeDisplayText");
            }
        }

        /// <summary>
        /// Flips the visibility of the A/B combo boxes, text boxes leading, bit shifter, and enable te const setter text box
        /// </summary>
        public bool SettingConst
        {
            get
            {
                LogicLine line = Global.ActiveIOController.Logic.First(c => c.UniqueIndex == ID);
                return line.Operator.SettingConst;
            }
            set
            {
                LogicLine line = Global.ActiveIOController.Logic.First(c => c.UniqueIndex == ID);
                // The flag is stored on the Operator object, so every line that references the
                // same instance is affected.
                line.Operator.SettingConst = value;
                OnPropertyChanged("SettingConst");
                // NotSettingConst is derived, so both are raised.
                OnPropertyChanged("NotSettingConst");
            }
        }
        public bool NotSettingConst
        {
            get
            {
                LogicLine line = Global.ActiveIOController.Logic.First(c => c.UniqueIndex == ID);
                return !line.Operator.SettingConst;
            }
            set
            {
                // Goes through SettingConst so the two stay inverse and both notify.
                SettingConst = !value;
            }
        }

        /// <summary>
        /// Create a new LogicSequence(a line of logic that sets the DataContext) with the given UniqueID, that can
        /// be used to move or delete this logic line inside a collection
        /// </summary>
        /// <param name="UniqueID">The unique ID of this logic line</param>
        public LogicSequence(int UniqueID)
        {
            Init(UniqueID);
        }

        /// <summary>
        /// Creates a new Logic Sequence(a line of logic) that can be used to control
        /// </summary>
        public LogicSequence()
        {
            // Uses ID 0, so a line with UniqueIndex 0 must already exist in the active Logic.
            Init(0);
        }

        /// <summary>
        /// Initializes the component.  This was extracted from the constructors because there was a lot of
        /// repetetive code
        /// </summary>
        /// <param name="UniqueID">The unique ID to assign to this line of logic</param>
        private void Init(int UniqueID)
        {
            InitializeComponent();
            // Set before the lookup below, which needs it; the line must already be in Logic when
            // the control is built.
            ID = UniqueID;

            // Ensure this control is linked to the correct data context from the within the Window
            this.DataContext = Global.ActiveIOController.Logic.First(c => c.UniqueIndex == ID);
        }

        /// <summary>
        /// Property Changed Event trigger
        /// </summary>
        /// <param name="name"></param>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
