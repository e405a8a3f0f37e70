/*
 * Reads named attributes from an XML processing instruction or a raw data string; two overloads
 * return the value through an out parameter.
 */
using System.Xml;

internal interface IXmlAttributeReader
{
    bool TryGetAttribute(XmlProcessingInstruction instruction, string name, out string value);

    bool TryGetAttribute(string data, string name, out string value);

    bool TryGetAttribute(XmlProcessingInstruction instruction, string name);
}
