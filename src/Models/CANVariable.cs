/*
 * Describes one CAN variable entry: an index, two descriptions and notes, with VariableType fixed
 * to CAN so code holding an IVariable can tell its kind.
 */
using ZalriLor.Interfaces;

using System;
using System.ComponentModel;

namespace ZalriLor.Models
{
    public class CANVariable : IVariable
    {   
        public int Index { get; set; }

        public string Description { get; set; }

        public string InternalDescription { get; set; }

        public string Notes { get; set; }

        public VariableArrayType VariableType { get { return VariableArrayType.CAN; } }

        public CANVariable() { }

        /// <summary>
        /// Copies the four stored properties from CANVar. VariableType is fixed by the class and
        /// needs no copy.
        /// </summary>
        public CANVariable(CANVariable CANVar)
        {
            this.Index = CANVar.Index;
            this.Description = CANVar.Description;
            this.InternalDescription = CANVar.InternalDescription;
            this.Notes = CANVar.Notes;
        }
    }

}
