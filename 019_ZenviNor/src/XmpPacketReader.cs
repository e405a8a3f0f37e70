/*
 * Turns the processing instruction that ends an XML document into a BooleanFlag2. The instruction
 * must be the last node or sit just before trailing whitespace, its target must match a resource
 * string ignoring case, and one pseudo-attribute must hold one of two accepted values. Each
 * failure throws XmpException with the document's inner XML in the message.
 */
using System;
using System.Xml;
using ZenviNor.CadExceptions;

internal sealed class XmpPacketReader : StoreBase, IXmlConverter
{
	public BooleanFlag2 Convert(XmlDocument header)
	{
		if (header == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923406489));
		}

		XmlNode node = header.LastChild, nodeFound = null;
		switch (node.NodeType)
		{
			case XmlNodeType.ProcessingInstruction:
				nodeFound = node;
				break;
			// Only one whitespace node is tolerated after the instruction; any other last node
			// leaves nodeFound null.
			case XmlNodeType.Whitespace:
			{
				if (node.NodeType == XmlNodeType.Whitespace
					&& node.PreviousSibling != null
					&& node.PreviousSibling.NodeType == XmlNodeType.ProcessingInstruction)
				{
					nodeFound = node.PreviousSibling;
				}
				break;
			}
		}

		if (nodeFound == null)
		{
			throw new XmpException(
				string.Format(ResourceStrings2.GetString(-923406484),
					header.InnerXml));
		}

		XmlProcessingInstruction xmpProcessingInstruction = (XmlProcessingInstruction)nodeFound;
		if (!xmpProcessingInstruction.Target.Equals(ResourceStrings2.GetString(-923407418), StringComparison.OrdinalIgnoreCase))
		{
			throw new XmpException(
				string.Format(ResourceStrings2.GetString(-923406557),
					header.InnerXml));
		}

		string endAttribute;
		if (!XmlHelper3.TryGetPseudoAttribute(xmpProcessingInstruction, ResourceStrings2.GetString(-923331336),
				out endAttribute))
		{
			throw new XmpException(
				string.Format(ResourceStrings2.GetString(-923406564),
					header.InnerXml));
		}

		if (string.IsNullOrEmpty(endAttribute))
		{
			throw new XmpException(
				string.Format(ResourceStrings2.GetString(-923406557),
					header.InnerXml));
		}

		bool readOnly;
		// ToLower makes the value comparison case-insensitive; the first accepted value gives
		// false and the second gives true.
		string endValue = endAttribute.ToLower();
		if (endValue == ResourceStrings2.GetString(-923392297))
		{
			readOnly = false;
		}
		else if (endValue == ResourceStrings2.GetString(-923454901))
		{
			readOnly = true;
		}
		else
		{
			throw new XmpException(
				string.Format(ResourceStrings2.GetString(-923410266),
					header.InnerXml));
		}

		return new BooleanFlag2(readOnly);
	}
}
