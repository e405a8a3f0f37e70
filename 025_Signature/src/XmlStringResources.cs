/*
 * Loads name/value pairs from the MachineData elements of an XML stream into a dictionary and
 * returns a value by name. An unknown name throws SignatureException.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Xml data.
/// </summary>
internal sealed class XmlStringResources
{
    private readonly Dictionary<String, String> xmlNodesCollection;

    public XmlStringResources(System.IO.Stream data)
        : this()
    {
        using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(data))
        {
            while (reader.Read())
            {
                // The Name attribute of each MachineData element is the key. The reader then
                // returns to the element, moves to its first Value descendant and one node further
                // to that element's text, which becomes the value. A repeated Name makes
                // Dictionary.Add throw.
                if ((System.Xml.XmlNodeType.Element == reader.NodeType) && (reader.LocalName == "MachineData"))
                {
                    reader.MoveToAttribute("Name");
                    String strKey = reader.Value;
                    reader.MoveToContent();
                    reader.ReadToDescendant("Value");
                    reader.Read();
                    String strValue = reader.Value;

                    xmlNodesCollection.Add(strKey, strValue);
                }
            }
            reader.Close();
        }
    }

    private XmlStringResources()
    {
        xmlNodesCollection = new Dictionary<string, string>();
    }

    internal string GetString(string strKey)
    {
        if (!xmlNodesCollection.ContainsKey(strKey))
        {
            throw new SignatureException(String.Format("Current Machine does not contains key {0} for signing", strKey));
        }
        return xmlNodesCollection[strKey];
    }
}
