/*
 * Backs the main window by showing the active controller's hardware settings as hex strings and a
 * selection index, and by editing an ordered list of logic lines through commands. Two lists move
 * in step. Logic holds one LogicSequence per line for the view, and
 * Global.ActiveIOController.Logic holds the matching LogicLine models. The two are paired by an ID
 * from Global.UniqueID and kept at the same positions. Global.LastSavedIOController is rebuilt
 * after each open or successful save. Comparing it with the active controller decides whether
 * opening or closing must ask before discarding changes.
 */
using ZalriLor.Controls;
using ZalriLor.Interfaces;
using ZalriLor.Models;

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace ZalriLor.ViewModels
{
    public class vmMainWindow : INotifyPropertyChanged, IClosing
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sets the upper limit on logic lines. CanAdd and CanCopy refuse once the controller holds
        /// this many, and MaxLines exposes the limit as a property.
        /// </summary>
        public const int MAX_LOGIC_LINES = 250;

        private string _activefilepath;
        public string ActiveFilePath { get { return _activefilepath; } set { _activefilepath = value; OnPropertyChanged("ActiveFilePath"); } }

        public int MaxLines { get { return MAX_LOGIC_LINES; } }
        private string _statustext;

        /// <summary>
        /// The getter wraps the stored text. Setting "Add Complete" reads back as "Status...Add
        /// Complete...Ready", and an empty value reads back as "Status......Ready".
        /// </summary>
        public string StatusText { get { return "Status..." + _statustext + "...Ready"; } set { _statustext = value; OnPropertyChanged("StatusText"); } }

        public string HWIDAsString
        {
            // Shows HWID in hexadecimal, padded to at least four digits, so 26 becomes "001A".
            get { return Global.ActiveIOController.Configuration.HWID.ToString("X4"); }
            set 
            {
                // Empty input stores 0. Any other text is parsed as hexadecimal, so "1A" stores
                // 26. Text that is not valid hex throws from Convert.ToUInt32 before any change
                // notice is raised.
                if (value == "" || value == null) { Global.ActiveIOController.Configuration.HWID = 0; }
                else
                {
                    Global.ActiveIOController.Configuration.HWID = Convert.ToUInt32(value, 16);

                    // Loads the configuration matching the new ID from XML. Any exception it
                    // throws is ignored, and the setter goes on to raise its notices.
                    try { Global.ActiveIOController.LoadHWConfigFromXML(Global.ActiveIOController.Configuration.HWID); }
                    catch (Exception) { }
                }
                
                // The load can change the EEPROM start address, so its text is refreshed as well.
                OnPropertyChanged("EEPromStartAddressAsString");                
                OnPropertyChanged("HWIDAsString"); 
            }
        }

        public string SWIDAsString
        {
            // SWID is nullable, and null shows as empty text. Clearing the field stores 0, which
            // then shows as "0000".
            get { if (Global.ActiveIOController.Configuration.SWID == null) { return ""; }
                return ((UInt32)Global.ActiveIOController.Configuration.SWID).ToString("X4"); }
            set 
            {
                if (value == "" || value == null) { Global.ActiveIOController.Configuration.SWID = 0; }
                else { Global.ActiveIOController.Configuration.SWID = Convert.ToUInt32(value, 16); }
                OnPropertyChanged("SWIDAsString"); 
            }
        }

        public string EEPromStartAddressAsString
        {
            get { return Global.ActiveIOController.Configuration.EEPROMStartAddress.ToString("X4"); }
            set
            {
                if (value == "" || value == null) { Global.ActiveIOController.Configuration.EEPROMStartAddress = 0; }
                else { Global.ActiveIOController.Configuration.EEPROMStartAddress = Convert.ToUInt32(value, 16); }
                OnPropertyChanged("EEPromStartAddressAsString");
            }
        }

        /// <summary>
        /// Builds a new list of names on every read, in the same order as
        /// AllHardwareConfigurations. A position here therefore equals the index used by
        /// HardwareSelectedIndex.
        /// </summary>
        public ObservableCollection<string> AvailableHardware
        {
            get
            {
                ObservableCollection<string> ReturnList = new ObservableCollection<string>();
                foreach (HardwareConfiguration cHW in Global.AllHWConfigs.AllHardwareConfigurations)
                {
                    ReturnList.Add(cHW.Name);
                }
                return ReturnList;
            }
        }

        public int HardwareSelectedIndex
        {
            // IndexOf gives -1 when the active configuration is not one of the loaded
            // configurations.
            get { return Global.AllHWConfigs.AllHardwareConfigurations.IndexOf(Global.ActiveIOController.Configuration); }
            set
            {
                // Switching configuration changes where the ID and address properties read from,
                // so their texts are refreshed too. An index outside the list throws.
                Global.ActiveIOController.Configuration = Global.AllHWConfigs.AllHardwareConfigurations[value];
                OnPropertyChanged("HWIDAsString"); 
                OnPropertyChanged("SWIDAsString");
                OnPropertyChanged("EEPromStartAddressAsString");
                OnPropertyChanged("HardwareSelectedIndex");
            }
        }

        private int _selectedlogicseq;
        public int SelectedLogicSeq { get { return _selectedlogicseq; } set { _selectedlogicseq = value; OnPropertyChanged("SelectedLogicSeq"); } }
        
        /// <summary>
        /// Counts the model lines, not the view list. The two counts stay equal only while every
        /// edit changes both lists.
        /// </summary>
        public int NumberOfTotalLogicLines { get { return Global.ActiveIOController.Logic.Count; } }

        public ObservableCollection<LogicSequence> Logic { get; set; }

        public vmMainWindow()
        {
            Logic = new ObservableCollection<LogicSequence>();

            // Creating the view model replaces the shared active controller with a new one, to go
            // with the empty Logic list.
            Global.ActiveIOController = new Models.IOController();

            StatusText = "";
        }

        private ICommand _addCommand;

        public ICommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                {
                    // Each command is created on first read and reused after that. The second
                    // lambda decides when the command is enabled.
                    _addCommand = new RelayCommand(para => this.AddLogicSeq(),
                          para => this.CanAdd());
                }
                return _addCommand;
            }
        }

        private bool CanOpenXML()
        {
            return true;
        }

        private bool CanAdd()
        {
            if (NumberOfTotalLogicLines < MAX_LOGIC_LINES) { return true; }
            return false;
        }

        private void AddLogicSeq()
        {
            // One ID links the new LogicLine, through its UniqueIndex, with its LogicSequence.
            int ID = Global.UniqueID;

            if (Logic.Count == 0)
            {
                Global.ActiveIOController.Logic.Add(new LogicLine() { UniqueIndex = ID });
                LogicSequence newlogic = new LogicSequence(ID);
                Logic.Add(newlogic);
                SelectedLogicSeq = Logic.IndexOf(newlogic);

            }
            else
            {
                // Picks the entry at the selected position, so the loop runs once for a valid
                // selection. When the selection matches no index, the loop does not run and both
                // lists stay unchanged.
                var selected = Logic.Select((o, i) => new { Value = o, Index = i })
                     .Where(p => p.Index == SelectedLogicSeq)
                     .OrderByDescending(p => p.Index);

                foreach (var o in selected)
                {
                    // The new line goes right after the selection and becomes the new selection.
                    // With three lines and 1 selected it is inserted at 2; with 2 selected it is
                    // appended at 3.
                    if (o.Index + 1 == Logic.Count)
                    {
                        Global.ActiveIOController.Logic.Add(new LogicLine() { UniqueIndex = ID });
                        LogicSequence newlogic = new LogicSequence(ID);
                        Logic.Add(newlogic);
                        SelectedLogicSeq = Logic.IndexOf(newlogic);
                    }
                    else
                    {
                        Global.ActiveIOController.Logic.Insert(o.Index + 1, new LogicLine() { UniqueIndex = ID });
                        LogicSequence newlogic = new LogicSequence(ID);
                        Logic.Insert(o.Index + 1, newlogic);
                        SelectedLogicSeq = Logic.IndexOf(newlogic);
                    }
                }                
            }

           // Raised by hand because NumberOfTotalLogicLines is computed and has no setter.
           OnPropertyChanged("NumberOfTotalLogicLines");

           StatusText = "Add Complete";
        }

        private ICommand _deleteCommand;

        public ICommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new RelayCommand(para => this.DeleteLogicSeq(),
                          para => this.CanDelete());
                }
                return _deleteCommand;
            }
        }

        
        /// <summary>
        /// Has no range check of its own. Callers other than DeleteCommand must make sure
        /// SelectedLogicSeq is a valid index, as CanDelete does.
        /// </summary>
        public void DeleteLogicSeq()
        {
            int TempSelectSeq = SelectedLogicSeq;

            // Removes the same index from the model list and then from the view list, so the two
            // stay aligned.
            Global.ActiveIOController.Logic.RemoveAt(SelectedLogicSeq);
            Logic.RemoveAt(SelectedLogicSeq);
            // The selection keeps its position, so the next line moves into it: deleting index 0
            // of three lines selects the former index 1. Deleting the last line, or emptying the
            // list, sets the selection to 0.
            if (TempSelectSeq < Logic.Count) { SelectedLogicSeq = TempSelectSeq; }
            else { SelectedLogicSeq = 0; }
            OnPropertyChanged("NumberOfTotalLogicLines");

            StatusText = "Delete Complete";
        }

        private bool CanDelete()
        {
            if (SelectedLogicSeq >= 0 && SelectedLogicSeq < Logic.Count) { return true; }
            return false;
        }


        private ICommand _moveupCommand;

        public ICommand MoveUpCommand
        {
            get
            {
                if (_moveupCommand == null)
                {
                    _moveupCommand = new RelayCommand(para => this.MoveUpLogicSeq(),
                          para => this.CanMoveUp());
                }
                return _moveupCommand;
            }
        }

        private ICommand _movedownCommand;

        public ICommand MoveDownCommand
        {
            get
            {
                if (_movedownCommand == null)
                {
                    _movedownCommand = new RelayCommand(para => this.MoveDownLogicSeq(),
                          para => this.CanMoveDown());
                }
                return _movedownCommand;
            }
        }

        private ICommand _copyCommand;

        public ICommand CopyCommand
        {
            get
            {
                if (_copyCommand == null)
                {
                    _copyCommand = new RelayCommand(para => this.CopyLogicSeq(),
                          para => this.CanCopy());
                }
                return _copyCommand;
            }
        }

        private bool CanCopy()
        {
            // Copying adds a line, so it is held to MAX_LOGIC_LINES as well.
            if (SelectedLogicSeq >= 0 && SelectedLogicSeq < Logic.Count && NumberOfTotalLogicLines < MAX_LOGIC_LINES) { return true; }
            return false;
        }

        private void CopyLogicSeq()
        {
            int TempSelectSeq = SelectedLogicSeq;
            int ID = Global.UniqueID;

            // The copy is built from the selected model line and given a fresh ID, so it pairs
            // only with its own LogicSequence.
            LogicLine tempLogicLine = new LogicLine(Global.ActiveIOController.Logic[TempSelectSeq]) { UniqueIndex = ID };
            // Inserting at the selected index puts the copy before the original. With 1 selected,
            // the copy sits at 1, the original moves to 2, and the copy stays selected.
            Global.ActiveIOController.Logic.Insert(TempSelectSeq, tempLogicLine);
            LogicSequence tempLogicSeq = new LogicSequence(ID);
            Logic.Insert(TempSelectSeq, tempLogicSeq);
            SelectedLogicSeq = Logic.IndexOf(tempLogicSeq);
            OnPropertyChanged("NumberOfTotalLogicLines");

            StatusText = "Copy Complete";
        }

        private bool CanMoveUp()
        {
            // The first line cannot move up, and the upper bound keeps the index valid.
            if (SelectedLogicSeq > 0 && SelectedLogicSeq < Logic.Count) { return true; }
            return false;
        }

        private void MoveUpLogicSeq()
        {
            int TempSelectSeq = SelectedLogicSeq;

            // Moves both lists the same way so model and view positions stay paired.
            Global.ActiveIOController.Logic.Move(TempSelectSeq, TempSelectSeq - 1);
            Logic.Move(TempSelectSeq, TempSelectSeq - 1);

            StatusText = "Move Up Complete";
        }

        private bool CanMoveDown()
        {
            // For an empty list Count - 1 is -1, so no index qualifies. The last line cannot move
            // down.
            if (SelectedLogicSeq >= 0 && SelectedLogicSeq < Logic.Count - 1) { return true; }
            return false;
        }

        private void MoveDownLogicSeq()
        {
            int TempSelectSeq = SelectedLogicSeq;

            // Makes the same paired move as MoveUpLogicSeq, one position toward the end.
            Global.ActiveIOController.Logic.Move(TempSelectSeq, TempSelectSeq + 1);
            Logic.Move(TempSelectSeq, TempSelectSeq + 1);

            StatusText = "Move Down Complete";
        }

        private ICommand _savexmlCommand;

        public ICommand SaveXMLCommand
        {
            get 
            {
                if (_savexmlCommand == null)
                {
                    _savexmlCommand = new RelayCommand(para => this.SaveXML(),
                        para => this.CanSaveXML());
                }
                    return _savexmlCommand; 
            }
        }

        public void OpenXML()
        {
            bool NoChange = false;
            Models.XML.ecu x = null;

            if (!AskToDiscardUserChanges()) { NoChange = true; StatusText = "Open Aborted"; }

            if (!NoChange)
            {
                // A null result stops the open with nothing changed.
                x = MPTXMLReader.ReadOutputFile();
                if (x == null) { NoChange = true; StatusText = "Open Aborted"; }
            }
                
            if (!NoChange)
            {
                Global.ActiveIOController.OutputXML = x;
                // The model lines must be loaded from the file before Logic is rebuilt from their
                // UniqueIndex values.
                Global.ActiveIOController.LoadFromOutputXML();

                Logic.Clear();
                foreach (LogicLine ll in Global.ActiveIOController.Logic) { Logic.Add(new LogicSequence(ll.UniqueIndex)); }

                if (Logic.Count > 0) { SelectedLogicSeq = 0; }

                // A new IOController built from the active one becomes the baseline, so
                // AskToDiscardUserChanges finds no changes until the user edits.
                Global.LastSavedIOController = new Models.IOController(Global.ActiveIOController);

                // Refreshes every property that reads from the active controller, because its
                // content was just replaced.
                OnPropertyChanged("NumberOfTotalLogicLines");
                OnPropertyChanged("HWIDAsString");
                OnPropertyChanged("SWIDAsString");
                OnPropertyChanged("EEPromStartAddressAsString");
                OnPropertyChanged("HardwareSelectedIndex");

                StatusText = "Open Complete";
            }
         }

        private ICommand _openxmlCommand;

        public ICommand OpenXMLCommand
        {
            get 
            {
                if (_openxmlCommand == null)
                {
                    _openxmlCommand = new RelayCommand(para => this.OpenXML(),
                        para => this.CanOpenXML());
                }
                    return _openxmlCommand; 
            }
        }

        public void SaveXML()
        {
            // Brings OutputXML up to date with the edited state before it is written.
            Global.ActiveIOController.UpdateOutputXML();
            // The baseline moves only when the write reports success. An aborted save leaves it
            // alone, so closing still asks about the changes.
            if (MPTXMLWriter.WriteFile(Global.ActiveIOController.OutputXML)) 
                {
                    Global.LastSavedIOController = new IOController(Global.ActiveIOController);
                    StatusText = "Save Complete";

                }
            else { StatusText = "Save Aborted"; }
            
        }

        private bool CanSaveXML()
        {
            // Save stays disabled while the active controller reports itself invalid.
            if (!Global.ActiveIOController.ValidController) { return false; }

            return true;
        }


        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Returns the answer of AskToDiscardUserChanges: true when there is nothing to lose or the
        /// user agreed to discard.
        /// </summary>
        public bool OnClosing() { return AskToDiscardUserChanges(); }

        private bool AskToDiscardUserChanges()
        {
            return AskToDiscardUserChanges(Global.ActiveIOController, Global.LastSavedIOController);
        }

        private bool AskToDiscardUserChanges(IOController A, IOController B)
        {
            bool returnvalue = false;

            // Uses IOController's Equals to decide whether there are unsaved changes. The user is
            // asked only when the two differ, and answering Yes returns true.
            if (A.Equals(B)) { returnvalue = true; }
            else
            {
                if (MessageBox.Show("Do you want to discard your changes?", "Discard Changes?", MessageBoxButton.YesNo) == MessageBoxResult.Yes) { returnvalue = true; }
                else { returnvalue = false; }
            }

            return returnvalue;
        }

    }
}
