/*
 * XML node model keyed by the System.Xml XmlNodeType; children and attributes are IXmlNode lists,
 * and AppendChild and SetAttribute each return an IXmlNode.
 */
using System.Collections.Generic;
using System.Xml;

internal interface IXmlNode
{
  IXmlNode AppendChild(IXmlNode p0);

  IXmlNode SetAttribute(string p0, string p1);

  XmlNodeType NodeType();

  string LocalName();

  List<IXmlNode> Children();

  List<IXmlNode> Attributes();

  IXmlNode FirstChild();

  string Value();

  void SetText(string p0);

  string Prefix();

  object Tag();
}
