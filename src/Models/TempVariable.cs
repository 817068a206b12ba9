/*
 * Describes one temporary variable with the same fields as a CAN variable, but VariableType is
 * Temp so code holding an IVariable can tell the two kinds apart.
 */
using ZalriLor.Interfaces;

using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZalriLor.Models
{
    public class TempVariable : IVariable
    {   
        public int Index { get; set; }

        public string Description { get; set; }

        public string InternalDescription { get; set; }

        public string Notes { get; set; }

        public VariableArrayType VariableType { get { return VariableArrayType.Temp; } }

        public TempVariable() { }

        /// <summary>
        /// Copies the four stored properties from TempVar.
        /// </summary>
        public TempVariable(TempVariable TempVar)
        {
            this.Index = TempVar.Index;
            this.Description = TempVar.Description;
            this.InternalDescription = TempVar.InternalDescription;
            this.Notes = TempVar.Notes;
        }

    }
}
