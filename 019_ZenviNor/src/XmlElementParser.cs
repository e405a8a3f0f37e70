/*
 * Parses an XML element into a one-item list holding a ReferenceElement for it, and takes its Name
 * from ResourceStrings2.
 */
using System.Collections.Generic;
using System.Xml;

internal sealed class XmlElementParser : ElementParser {
	internal override string Name {
		get {
			return ResourceStrings2.GetString(-923393979);
		}
	}

	internal override IEnumerable<XmlElementNode> Parse(XmlElement element) {
		List<XmlElementNode> list = new List<XmlElementNode>();
		list.Add(new ReferenceElement(element));
		return list;
	}
}
