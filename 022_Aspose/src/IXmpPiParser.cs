/*
 * Parses a named value from an XML processing instruction or from a raw string; a third overload
 * returns a Boolean without giving back the value.
 */
using System;
using System.Xml;

internal interface IXmpPiParser {
    Boolean TryParse(XmlProcessingInstruction instruction, String name, out String value);
    Boolean TryParse(String data, String name, out String value);
    Boolean TryParse(XmlProcessingInstruction instruction, String name);
}
