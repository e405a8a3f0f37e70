/*
 * Reads the XMP trailer processing instruction of an XmlDocument and turns its pseudo-attribute
 * into the writable flag of an XmpTrailerPi. FindTrailerPi scans the document's top-level nodes
 * from the end and ParseTrailer requires its result, accepting exactly two lower-cased attribute
 * values.
 */
using System;
using System.Xml;

using SelneNo.CoreExceptions;
using SelneNo.Xmp;

internal sealed class XmpTrailerReader : ReservedMarker8, IXmpTrailer
{
	public XmpTrailerReader()
	{
	}

	public static XmlProcessingInstruction FindTrailerPi(XmlDocument document)
	{
		XmlNodeList childNodes = document.ChildNodes;
		// Whitespace is skipped and the scan stops at the first other non-instruction node, so
		// only instructions after the root element count, and the last matching one in the
		// document wins.
		for (int i = childNodes.Count - 1; i >= 0; i--)
		{
			XmlNode xmlNode = childNodes[i];
			bool flag = xmlNode.NodeType == XmlNodeType.Whitespace || xmlNode.NodeType == XmlNodeType.SignificantWhitespace;
			bool flag2 = !flag;
			if (flag2)
			{
				bool flag3 = xmlNode.NodeType != XmlNodeType.ProcessingInstruction;
				bool flag4 = flag3;
				if (flag4)
				{
					break;
				}
				XmlProcessingInstruction xmlProcessingInstruction = xmlNode as XmlProcessingInstruction;
				bool flag5 = xmlProcessingInstruction != null && xmlProcessingInstruction.Target.Equals(StringTable.GetString(1522534024), StringComparison.OrdinalIgnoreCase);
				if (flag5)
				{
					return xmlProcessingInstruction;
				}
			}
		}
		return null;
	}

	public XmpTrailerPi ParseTrailer(XmlDocument xmlDocument)
	{
		bool flag = xmlDocument == null;
		bool flag2 = flag;
		if (flag2)
		{
			throw new ArgumentNullException(StringTable.GetString(1522532777));
		}
		XmlProcessingInstruction xmlProcessingInstruction = XmpTrailerReader.FindTrailerPi(xmlDocument);
		bool flag3 = xmlProcessingInstruction == null;
		bool flag4 = flag3;
		if (flag4)
		{
			// The message includes the document's whole InnerXml.
			throw new XmpException(string.Format(StringTable.GetString(1522532754), xmlDocument.InnerXml));
		}
		string text = XmlHelper2.GetPseudoAttribute(xmlProcessingInstruction, StringTable.GetString(1522940271)) ?? string.Empty;
		bool writable = false;
		// ToLower uses the current culture, so the comparison below ignores case under that
		// culture's rules.
		string text2 = text.ToLower();
		bool flag5 = text2 == StringTable.GetString(1523047094);
		if (flag5)
		{
			writable = false;
		}
		else
		{
			bool flag6 = text2 == StringTable.GetString(1523047062);
			if (flag6)
			{
				writable = true;
			}
			else
			{
				// text is never null here, so a value matching neither accepted string always
				// throws XmpException.
				bool flag7 = text != null;
				bool flag8 = flag7;
				if (flag8)
				{
					throw new XmpException(string.Format(StringTable.GetString(1522532459), xmlDocument.InnerXml));
				}
			}
		}
		return new XmpTrailerPi(writable);
	}
}
