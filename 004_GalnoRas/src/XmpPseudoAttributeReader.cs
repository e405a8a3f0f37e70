/*
 * Reads pseudo-attributes (name=value pairs) from XML processing instructions such as XMP xpacket
 * headers. The element overload parses the instruction's data again as the attributes of a
 * temporary element named pi and looks the name up there. The string overload first wraps its text
 * in an xpacket instruction inside a small document and then delegates. XML errors are logged; the
 * element path returns false, while the string path throws XmpException.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using GalnoRas.Metadata.Exceptions;

internal sealed class XmpPseudoAttributeReader : IProcessingInstructionReader
{
  public bool TryGetPseudoAttribute(XmlProcessingInstruction processingInstruction, string attributeName, out string value)
  {
    // Bad arguments and an instruction without an owner document throw exceptions instead of
    // returning false.
    if (processingInstruction == null)
      throw new ArgumentNullException("processingInstruction");
    if (processingInstruction.OwnerDocument == null)
      throw new ArgumentException("OwnerDocument is null");
    if (string.IsNullOrEmpty(attributeName))
      throw new ArgumentNullException("attributeName");
    value = null;
    try
    {
      // Example: data begin="a" id="b" becomes <pi begin="a" id="b"/>, so each pseudo-attribute
      // becomes an ordinary attribute.
      XmlReader reader = XmlReader.Create(new StringReader("<pi " + processingInstruction.Data + "/>"));
      XmlElement element = (XmlElement) processingInstruction.OwnerDocument.ReadNode(reader);
      if (element == null)
        return false;
      value = element.GetAttribute(attributeName);
      // GetAttribute returns an empty string for a missing name, so HasAttribute decides the
      // result and value is empty rather than null.
      return element.HasAttribute(attributeName);
    }
    catch (XmlException ex)
    {
      GalnoRas.Metadata.Logging.Logging.LogError("XmlException: ", ex);
      return false;
    }
  }

  public bool TryGetPseudoAttribute(string piValue, string attributeName, out string value)
  {
    if (string.IsNullOrEmpty(piValue))
      throw new ArgumentNullException("piValue");
    if (string.IsNullOrEmpty(attributeName))
      throw new ArgumentNullException("attributeName");
    // The piValue becomes the data of an xpacket instruction placed before a root element, so the
    // text loads as a well-formed document.
    string xml = string.Format(CultureInfo.InvariantCulture, "<?xpacket {0} ?>\n<fakeNode>test</fakeNode>\n<?xpacket?>", piValue);
    XmlDocument document = new XmlDocument();
    // A null XmlResolver stops any external resources from being resolved during LoadXml.
    document.XmlResolver = null;
    try
    {
      document.LoadXml(xml);
    }
    catch (XmlException ex)
    {
      GalnoRas.Metadata.Logging.Logging.LogError("Invalid xml: ", ex);
      throw new XmpException("Invalid xml", ex);
    }
    // If the first child is not a processing instruction, the null is passed on and the other
    // overload throws ArgumentNullException.
    XmlProcessingInstruction processingInstruction = document.FirstChild as XmlProcessingInstruction;
    return this.TryGetPseudoAttribute(processingInstruction, attributeName, out value);
  }

  public bool HasPseudoAttribute(XmlProcessingInstruction processingInstruction, string attributeName)
  {
    string value;
    // The value found is discarded; only whether the attribute is present matters.
    return this.TryGetPseudoAttribute(processingInstruction, attributeName, out value);
  }
}
