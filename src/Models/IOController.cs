/*
 * Bundles a HardwareConfiguration, an ordered list of LogicLine entries and their ecu XML form.
 * UpdateOutputXML rebuilds the ecu from Configuration and Logic, and LoadFromOutputXML copies data
 * the other way, so whichever side was edited last has to be synced before the other is read.
 * LoadHWConfigFromXML replaces Configuration with the entry read from XML for a given HWID. Equals
 * compares the ecu, the scalar values of the configuration and the logic lines in order.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using ZalriLor.Models.XML;

namespace ZalriLor.Models
{
    public class IOController : IEquatable<IOController>
    {
        public ecu OutputXML { get; set; }

        HardwareConfiguration _configuration;
        public HardwareConfiguration Configuration { get { return _configuration; } set { _configuration = value; } }
        
        ObservableCollection<LogicLine> _logic;
        public ObservableCollection<LogicLine> Logic { get { return _logic; } set { _logic = value; } }

        /// <summary>
        /// A controller counts as valid only when its configuration is valid and it has at least
        /// one logic line.
        /// </summary>
        public bool ValidController 
        { 
            get
            {
                if(!Configuration.ValidConfiguration) return false;
                if(Logic.Count < 1) return false;

                return true;
            }
        }

        #region Constructors

        public IOController(IOController Controller)
        {
            this.OutputXML = new ecu(Controller.OutputXML);
            this.Configuration = new HardwareConfiguration(Controller.Configuration);
            this.Logic = new ObservableCollection<LogicLine>();
            foreach(LogicLine line in Controller.Logic)
            {
                this.Logic.Add(new LogicLine(line));
            }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public IOController()
        {
            this.OutputXML = new ecu();
            this.Configuration = new HardwareConfiguration();
            this.Logic = new ObservableCollection<LogicLine>();
        }

        #endregion Constructors

        /// <summary>
        /// Updates the OutputXML from the Configuration and Logic
        /// </summary>
        public void UpdateOutputXML()
        {
            this.OutputXML = this.OutputXML.GetECU(this.Configuration, this.Logic);
        }

        /// <summary>
        /// Sets the Logic and Configuration from the data in the OutputXML.
        /// </summary>
        public void LoadFromOutputXML()
        {
            // The backing fields are passed by ref because properties cannot be, which lets SetECU
            // replace the configuration and logic objects themselves rather than only change their
            // contents.
            this.OutputXML.SetECU(ref this._configuration, ref this._logic);
        }

        /// <summary>
        /// Loads the Hardware Configuration based on the HWID
        /// </summary>
        /// <param name="HWID"></param>
        public void LoadHWConfigFromXML(uint HWID)
        {
            ObservableCollection<HardwareConfiguration> HWConfigs = MPTXMLReader.ReadHWConfigurations();
            // First throws InvalidOperationException when no configuration has the requested HWID;
            // when several share it, the first one read is used.
            this.Configuration = HWConfigs.First(c => c.HWID == HWID);
        }

        #region Equality Comparison
        public bool Equals(IOController other)
        {
            // compare all known values (e.g. all properties.. for comparing two instances) 
            if (!this.OutputXML.Equals(other.OutputXML)) { return false; } //check the OutputXML
            // HardwareConfiguration.Equals ignores Variables, so controllers whose configurations
            // differ only in their variable lists pass this check.
            if (!this.Configuration.Equals(other.Configuration)) { return false; } //check the Configuration
            if (this.Logic.Count != other.Logic.Count) { return false; } //check the Logic
            else
            {
                // Logic lines are compared position by position, so the same lines in a different
                // order make the controllers unequal.
                for(int i = 0; i < this.Logic.Count; i++)
                {
                    if (!this.Logic[i].Equals(other.Logic[i])) { return false; }
                }
            }
            return true;
        }
        #endregion Equality Comparison
    }
}
