/*
 * Static XML utilities that load, save and create XmlDocument instances, parse loose property text
 * as XML by wrapping it in a namespaced root, and read or write pseudo-attributes in
 * processing-instruction data. Documents created here have XmlResolver set to null, so external
 * resources are not resolved while loading. Setting and getting pseudo-attributes both rely on
 * TryFindPseudoAttribute, which finds name="value" after normalizing quotes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Security;

internal static class XmlHelper
{
	/// <summary>
	/// Used by Load, so whitespace-only text nodes and comments are dropped while reading.
	/// </summary>
	private static readonly XmlReaderSettings readerSettings
		= new XmlReaderSettings { IgnoreWhitespace = true, IgnoreComments = true };

	/// <summary>
	/// Returns a stream over the bytes from the first '&lt;' to the last '&gt;' without copying the
	/// array. For example, 'ab&lt;x/&gt;c' gives start 2, end 5 and length 4. A missing bracket, or
	/// a '&gt;' that comes before the '&lt;', gives null.
	/// </summary>
	public static MemoryStream ExtractXmlBytes(byte[] data)
	{
		var start = Array.IndexOf(data, (byte) '<');
		var end = Array.LastIndexOf(data, (byte) '>');
		var length = end + 1 - start;
		if (start < 0 || end < 0 || length < 2)
		{
			return null;
		}

		return new MemoryStream(data, start, length);
	}

	/// <summary>
	/// Writes with no indentation, newlines, declaration or byte-order mark; because CloseOutput is
	/// false, the caller's stream stays open after the writer is disposed.
	/// </summary>
	public static void SaveTo(XmlDocument document, Stream stream)
	{
		using (var writer = XmlWriter.Create(stream, new XmlWriterSettings
		{
			Indent = false,
			NewLineChars = string.Empty,
			CloseOutput = false,
			OmitXmlDeclaration = true,
			Encoding = new UTF8Encoding(false),
		})) document.Save(writer);
	}

	public static XmlDocument Load(Stream stream)
	{
		var document = CreateDocument();
		document.Load(XmlReader.Create(stream, readerSettings));
		return document;
	}

	public static XmlDocument FromBytes(byte[] data) => Load(new MemoryStream(data));

	/// <summary>
	/// LoadXml does not use readerSettings, so unlike Load this path keeps comments.
	/// </summary>
	public static XmlDocument Parse(string xml)
	{
		var document = CreateDocument();
		document.LoadXml(xml);
		return document;
	}

	public static XmlDocument CreateDocument()
	{
		return new XmlDocument
		{
			XmlResolver = null,
			PreserveWhitespace = false,
		};
	}

	/// <summary>
	/// Deep-imports the parsed document element into target so it can be appended there. For
	/// wrapped content that element is the synthetic root, not elementName. If parsing fails,
	/// element stays null and the result is false.
	/// </summary>
	public static bool TryImportElement(object value, string elementName, string namespaceUri, XmlDocument target, out XmlElement element)
	{
		element = null;
		XmlDocument parsed;
		if (TryParseDocument(value, elementName, namespaceUri, out parsed))
		{
			element = (XmlElement) target.ImportNode(parsed.DocumentElement, true);
		}

		return element != null;
	}

	/// <summary>
	/// A null value returns false. Text that does not look like markup is parsed as it is, and the
	/// resulting XmlException is caught and reported as false.
	/// </summary>
	public static bool TryParseDocument(object value, string elementName, string namespaceUri, out XmlDocument document)
	{
		document = null;
		var text = value?.ToString();
		if (text != null)
		{
			text = WrapWithDeclaration(text, elementName, namespaceUri);

			try
			{
				var parsed = new XmlDocument
				{
					XmlResolver = null,
					PreserveWhitespace = false
				};
				parsed.LoadXml(text);
				document = parsed;
			}
			catch (XmlException)
			{
				// ignored as it's legit for content within the property to not be valid XML
			}
		}

		return document != null;
	}

	/// <summary>
	/// Attribute and text nodes return their plain value through the cast to XmlValue; any other
	/// node returns its inner markup tagged as ValueKind.Xml.
	/// </summary>
	public static XmlValue ReadNodeValue(XmlNode node)
	{
		switch (node.NodeType)
		{
			case XmlNodeType.Attribute:
			case XmlNodeType.Text:
				return (XmlValue) node.Value;
		}

		return new XmlValue(node.InnerXml, ValueKind.Xml);
	}

	/// <summary>
	/// The lookup is by name only, so an existing attribute with that name is reused whatever its
	/// namespace. A new attribute gets namespaceUri only when one is given.
	/// </summary>
	public static XmlAttribute GetOrCreateAttribute(XmlElement element, string name, string namespaceUri)
	{
		var attribute = element.Attributes[name];
		if (attribute == null)
		{
			attribute = namespaceUri == null ? element.OwnerDocument.CreateAttribute(name) : element.OwnerDocument.CreateAttribute(name, namespaceUri);
			element.Attributes.Append(attribute);
		}

		return attribute;
	}

	/// <summary>
	/// On a processing instruction, any existing pair is removed first and a new pair is appended
	/// only when value is not null, so null simply deletes the pair. Any other node must be an
	/// XmlElement and receives a real attribute; namespaceUri is used only in that case.
	/// </summary>
	public static void SetPseudoAttribute(XmlNode node, string name, string value, string namespaceUri)
	{
		var text = value;
		if (node is XmlProcessingInstruction instruction)
		{
			if (TryFindPseudoAttribute(instruction, name, out _, out var start, out var length))
			{
				// Only the pair at the found position is removed, even if the same text occurs
				// elsewhere.
				instruction.Data = instruction.Data.Remove(start, length);
			}

			if (value != null)
			{
				// The value is XML-escaped and wrapped in single quotes with a space on each side.
				// For example, data "a" with name b and value 1 becomes "a b='1' ".
				instruction.Data += " " + name + "=\'" + SecurityElement.Escape(text) + "\' ";
			}
		}
		else
		{
			GetOrCreateAttribute((XmlElement) node, name, namespaceUri).Value = text;
		}
	}

	/// <summary>
	/// Returns the raw text between the quotes, or null if the name is not found. Entities are not
	/// decoded, and an empty value returns an empty string.
	/// </summary>
	public static string GetPseudoAttribute(XmlProcessingInstruction instruction, string name)
	{
		if (!TryFindPseudoAttribute(instruction, name, out var value, out _, out _))
		{
			return null;
		}

		return value;
	}

	/// <summary>
	/// With precedingSiblings set, yields the node and then each earlier sibling, walking
	/// backwards. Otherwise it yields the node and all of its descendants in pre-order.
	/// </summary>
	public static IEnumerable<XmlNode> EnumerateNodes(XmlNode node, bool precedingSiblings)
	{
		if (precedingSiblings)
		{
			var current = node;
			for (; current != null; current = current.PreviousSibling)
			{
				yield return current;
			}
		}
		else
		foreach (var child in EnumerateChildNodes(node))
		{
			var current = child;
			yield return current;
		}
	}

	private static IEnumerable<XmlNode> EnumerateChildNodes(XmlNode node)
	{
		yield return node;
		// Aggregate chains each child's recursive enumeration with Concat in child order. A node
		// with no children leaves null, which is replaced by an empty sequence.
		foreach (var descendant in node.ChildNodes.Cast<XmlNode>().Aggregate<XmlNode, IEnumerable<XmlNode>>(null, (accumulated, child) => accumulated == null ? EnumerateChildNodes(child) : accumulated.Concat(EnumerateChildNodes(child))) ?? Enumerable.Empty<XmlNode>())
		{
			yield return descendant;
		}
	}

	/// <summary>
	/// Content whose trimmed text starts with '&lt;' or ends with '&gt;' is wrapped in a
	/// declaration, then a root element that binds elementName's prefix to namespaceUri, then an
	/// elementName element. Any other content is returned unchanged. For example, elementName 'w:p'
	/// declares xmlns:w.
	/// </summary>
	private static string WrapWithDeclaration(string content, string elementName, string namespaceUri)
	{
		if (content.Trim().StartsWith("<") || content.Trim().EndsWith(">"))
		{
			return
				new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>")
					.AppendLine().AppendLine()
					.AppendLine("<root xmlns:" + GetPrefix(elementName) + "=\'" + namespaceUri + "\' ")
					.AppendLine(">")
					.AppendLine("<" + elementName + ">")
					.AppendLine(content)
					.AppendLine("</" + elementName + ">")
					.AppendLine("</root>")
					.ToString();
		}

		return content;
	}

	/// <summary>
	/// Returns the part before the first colon. A name with no colon, or one that starts with a
	/// colon, is returned whole: 'w:p' gives 'w' and ':p' gives ':p'.
	/// </summary>
	private static string GetPrefix(string name)
	{
		var index = name.IndexOf(':');
		return index <= 0 ? name : name.Substring(0, index);
	}

	/// <summary>
	/// Turns single quotes into double quotes so either quoting style matches, then finds the first
	/// ordinal occurrence of name=". Because the replacement keeps the length unchanged, start and
	/// length also locate the pair in the original data, which SetPseudoAttribute relies on.
	/// </summary>
	private static bool TryFindPseudoAttribute(XmlProcessingInstruction instruction, string name, out string value, out int start, out int length)
	{
		if (instruction == null)
		{
			throw new ArgumentNullException(nameof(instruction));
		}

		// A null, empty or all-whitespace name throws ArgumentNullException.
		if (string.IsNullOrEmpty(name?.Trim()))
		{
			throw new ArgumentNullException(nameof(name));
		}

		value = null;
		start = length = 0;
		var data = instruction.Data.Replace('\'', '\"');
		if (string.IsNullOrEmpty(data))
		{
			return false;
		}

		var key = name + "=\"";
		var index = data.IndexOf(key, StringComparison.Ordinal);
		if (index < 0)
		{
			return false;
		}

		start = index;

		// The value starts at the first character after the opening quote.
		index += key.Length;

		// If there is no closing quote, the method returns false with length still 0.
		var closing = data.IndexOf('"', index);
		if (closing < 0)
		{
			return false;
		}

		// For example, data x="12" with name x gives start 0, a value index of 3, closing quote at
		// 5, length 6 and value "12".
		length = closing - start + 1;

		var valueLength = closing - index;
		value = valueLength == 0 ? string.Empty : data.Substring(index, valueLength);
		return true;
	}
}
