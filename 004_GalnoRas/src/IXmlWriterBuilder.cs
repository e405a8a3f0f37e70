/// <summary>
/// XML builder node: each Append method adds an element, attribute, text, comment or CDATA, in
/// plain, namespaced or prefixed form, and returns an IXmlNode, while AppendDeclaration,
/// AppendTextPair and BeginElement return an IXmlBuilderStep, which reports completion through
/// IsComplete.
/// </summary>
internal interface IXmlWriterBuilder : IXmlNode
{
  IXmlNode AppendElement(string p0);

  IXmlNode AppendAttribute(string p0);

  IXmlNode AppendText(string p0);

  IXmlNode AppendComment(string p0);

  IXmlNode AppendCData(string p0);

  IXmlNode AppendElementNs(string p0, string p1, string p2);

  IXmlNode AppendElementNsPrefixed(string p0, string p1, string p2, string p3);

  IXmlNode AppendElementValue(string p0, string p1);

  IXmlBuilderStep AppendDeclaration(string p0);

  IXmlBuilderStep AppendTextPair(string p0, string p1);

  IXmlNode AppendAttributeValue(string p0, string p1);

  IXmlNode AppendAttributeNs(string p0, string p1, string p2);

  IXmlNode AppendAttributeNsPrefixed(string p0, string p1, string p2, string p3);

  IXmlBuilderStep BeginElement();
}
