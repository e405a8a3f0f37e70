using System.Collections.Generic;
using System.Xml;
internal sealed class ChildElementParser : ElementParser
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override string Name()
	{
		return ResourceStrings2.GetString(-923393931);
	}
	internal override IEnumerable<XmlElementNode> ParseElements(XmlElement metafile)
	{
		List<XmlElementNode> list = new List<XmlElementNode>();
		// Children that are not elements, such as text or comments, are skipped. Elements without
		// a registered parser are skipped, and results keep document order.
		foreach (XmlNode node in metafile.ChildNodes)
		{
			XmlElement xmlElement = node as XmlElement;
			if (xmlElement == null)
			{
				continue;
			}
			if (!ElementParser.TryGetParser(xmlElement.LocalName, out var parser))
			{
				continue;
			}
			IEnumerable<XmlElementNode> enumerable = parser.ParseElements(xmlElement);
			foreach (XmlElementNode item in enumerable)
			{
				list.Add(item);
			}
		}
		return list;
	}
}
