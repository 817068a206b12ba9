/*
 * Holds a mixed, change-notifying list of IVariable objects and gives it its own XML form, because
 * XmlSerializer cannot serialize an interface-typed element directly. WriteXml wraps each item in
 * an IVariable element that carries the item's assembly-qualified type name. ReadXml reads that
 * name back to pick the concrete type to deserialize.
 */
using ZalriLor.Interfaces;

using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace ZalriLor.Models
{
    public class ListOfVariables : ObservableCollection<IVariable>, IXmlSerializable
    {

        public ListOfVariables() { }

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            // An empty list is written as a self-closing Variables tag, which has no end tag to read.
            bool isEmpty = reader.IsEmptyElement;
            // ReadXml expects the list's own element to be named Variables. WriteXml writes only
            // the items, so the name of the enclosing element comes from whoever serializes the
            // list.
            reader.ReadStartElement("Variables");
            if (isEmpty)
                return;
            if (reader.IsStartElement("IVariable"))
            {
                while (reader.IsStartElement("IVariable"))
                {
                    // A new XmlSerializer is built for each element from its AssemblyQualifiedName
                    // attribute, so every item may be of a different concrete type.
                    XmlSerializer ser = new XmlSerializer(GetVariableType(reader.GetAttribute("AssemblyQualifiedName")));
                    reader.ReadStartElement("IVariable"); //read off the IVariable tag in a different way
                    this.Add((IVariable)ser.Deserialize(reader));
                    reader.ReadEndElement();
                }
            }
            reader.ReadEndElement();
        }

        private static Type GetVariableType(string assemblyQualifiedName)
        {
            Type t = string.IsNullOrEmpty(assemblyQualifiedName) ? null : Type.GetType(assemblyQualifiedName);
            // Rejects a name that does not resolve, or that resolves to an interface, value type,
            // abstract class or class not implementing IVariable. The XML can therefore only name
            // concrete IVariable classes.
            if (t == null || !t.IsClass || t.IsAbstract || !typeof(IVariable).IsAssignableFrom(t))
            {
                throw new XmlException("Unsupported variable type: " + assemblyQualifiedName);
            }
            return t;
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (IVariable v in this)
            {
                writer.WriteStartElement("IVariable");
                // ReadXml depends on this attribute. Renaming or moving a variable class changes
                // the name, and files written before the change then fail in GetVariableType.
                writer.WriteAttributeString("AssemblyQualifiedName", v.GetType().AssemblyQualifiedName);
                XmlSerializer ser = new XmlSerializer(v.GetType());
                ser.Serialize(writer, v);
                writer.WriteEndElement();
            }
            
        }

    }    
}
