/*
 * Pulls values out of text and tag markup: ExtractGroupValue runs a regex built around a group
 * name, and ParseXmlAttributes turns a tag's attributes into XmlAttribute nodes created by the
 * caller's document.
 */
using System;

internal sealed class AttributeParser {
	public static string ExtractGroupValue(string text, string groupName) {
		var regex = new System.Text.RegularExpressions.Regex(StringDecoder.DecodeString(312691311) + groupName + StringDecoder.DecodeString(312694703) + groupName + StringDecoder.DecodeString(312691303));
		// A failed match yields an empty string rather than null, because Group.Value is empty
		// when the group did not match.
		return regex.Match(text).Groups[StringDecoder.DecodeString(312694704)].Value;
	}

	public static System.Collections.Generic.List<System.Xml.XmlAttribute> ParseXmlAttributes(string tagStart, string content, System.Xml.XmlDocument document) {
		var attributes = new System.Collections.Generic.List<System.Xml.XmlAttribute>();
		tagStart = tagStart + StringDecoder.DecodeString(312694594) + content + StringDecoder.DecodeString(312691303);
		// If only the two decoded fragments and whitespace remain, no XML is parsed and the empty
		// list is returned.
		if (string.IsNullOrEmpty(tagStart.Replace(StringDecoder.DecodeString(312691311), System.String.Empty).Replace(StringDecoder.DecodeString(312691303), System.String.Empty).Trim())) {
			return attributes;
		}
		var reader = new System.Xml.XmlTextReader(new System.IO.StringReader(tagStart));
		reader.ProhibitDtd = true;
		try {
			while (reader.Read()) {
				if (reader.HasAttributes) {
					for (int index = 0; index < reader.AttributeCount; index++) {
						reader.MoveToAttribute(index);
						var attribute = document.CreateAttribute(reader.Name.ToLowerInvariant());
						attribute.Value = reader.Value;
						attributes.Add(attribute);
					}

					// Only the first node with attributes is collected. An XmlException, including
					// the one raised for a DTD, is swallowed, and the attributes gathered so far
					// are returned.
					break;
				}
			}
		} catch (System.Exception) { }

		return attributes;
	}
}
