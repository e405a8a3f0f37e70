/*
 * Checks the header of an XMP packet and returns a NameKey built from its encoding
 * pseudo-attribute. The first child must be a processing instruction whose target matches a
 * resource name, ignoring case; otherwise XmpException is thrown with the packet's XML.
 */
using System;
using System.Text;
using System.Xml;

internal sealed class XmpParser : StoreBase, IXmlParser
{
	public NameKey Parse(XmlDocument xmpPacket, bool isWritable)
	{
		if (xmpPacket == null)
			throw new ArgumentNullException(ResourceStrings2.GetString(-923407322));
		if (xmpPacket.FirstChild.NodeType != XmlNodeType.ProcessingInstruction)
			throw new ZenviNor.CadExceptions.XmpException(string.Format(ResourceStrings2.GetString(-923407317), xmpPacket.InnerXml));

		var piNode = (XmlProcessingInstruction)xmpPacket.FirstChild;

		if (!piNode.Target.Equals(ResourceStrings2.GetString(-923407418), StringComparison.OrdinalIgnoreCase))
			throw new ZenviNor.CadExceptions.XmpException(string.Format(ResourceStrings2.GetString(-923406849), xmpPacket.InnerXml));

		var writeableValueFound = false;

		String writable;
		XmlHelper3.GetPseudoAttribute(piNode, ResourceStrings2.GetString(-923441901), out writable);
		String encoding;
		XmlHelper3.GetPseudoAttribute(piNode, ResourceStrings2.GetString(-923391418), out encoding);

		// The packet counts as writable only when its attribute equals one exact resource value; a
		// caller passing isWritable true accepts the packet either way.
		if (!String.IsNullOrEmpty(writable) && writable == ResourceStrings2.GetString(-923407556))
		{
			writeableValueFound = true;
		}

		if (!writeableValueFound && !isWritable)
			throw new ZenviNor.CadExceptions.XmpException(string.Format(ResourceStrings2.GetString(-923406974), xmpPacket.InnerXml));

		return new NameKey(encoding);
	}
}
