using System;
using ZalriLor.Interfaces;

namespace ZalriLor.Models
{
    /// <summary>
    /// A variable whose VariableType is always Physical.
    /// </summary>
    public class PhysicalVariable : IVariable
    {
        /// <summary>
        /// Index of the physical in/out
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Used for display purposes to create a "Better" name for the variable
        /// Internal Name: Input0
        /// Display Name: Slot A
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The actual name of the variable used internally in the program
        /// </summary>
        public string InternalDescription { get; set; }

        /// <summary>
        /// The type of variable that this is (supplies individual function between it and dependencies)
        /// </summary>
        public PhyVarType Type { get; set; }

        /// <summary>
        /// Notes about the variable
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// Represents all of the connectors available for this variable
        /// </summary>
        public ConnectorInfo Connector { get; set; }

        public VariableArrayType VariableType
        {
            get
            {
                // Fixed whatever Index or Type hold; with no setter, no assignment can change it.
                return VariableArrayType.Physical;
            }
        }

        /// <summary>
        /// Creates a new instance of the PhysicalIOVariable
        /// </summary>
        public PhysicalVariable()
        {

        }

        /// <summary>
        /// Copy constructor that creates a deep copy of the PhysicalVariable passed in
        /// </summary>
        /// <param name="PhyVar">The variable to copy</param>
        public PhysicalVariable(PhysicalVariable PhyVar)
        {
            Index = PhyVar.Index;
            Description = PhyVar.Description;
            InternalDescription = PhyVar.InternalDescription;
            Type = PhyVar.Type;
            Notes = PhyVar.Notes;
            // Connector is the only member cloned, through ConnectorInfo's copy constructor; the
            // others are assigned directly from PhyVar.
            Connector = new ConnectorInfo(PhyVar.Connector);
        }
    }
}
