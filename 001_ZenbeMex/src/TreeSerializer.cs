/*
 * Turns a node tree into XML bytes by streaming it through `XmlDocumentWriter` into memory.
 * `WriteNode` recurses, handing text nodes to `WriteText` and writing each element's sorted
 * attributes, then its children. One attribute name is held back from the normal loop and written
 * from the node's property bags instead. Extra attributes follow under a prefixed name.
 * Indentation can be switched off for one element name's subtree.
 */
using System;
using System.Collections.Generic;
using System.Text;
internal static class TreeSerializer
{
	/// <summary>
	/// The writer is flushed before `ToArray` so that buffered output reaches the stream.
	/// </summary>
	internal static byte[] Serialize(TreeNode node, Encoding encoding, bool indent)
	{
		using (var stream = new System.IO.MemoryStream())
		{
			XmlDocumentWriter writer = new XmlDocumentWriter(stream, encoding, indent);
			WriteNode(node, writer);
			writer.Flush();
			return stream.ToArray();
		}
	}
	
	private static void WriteNode(TreeNode node, XmlDocumentWriter writer)
	{
		if (node.IsText())
		{
			WriteText(node, writer);
			return;
		}

		writer.WriteStartElement(node.GetName());
		WriteAttributes(node, writer);
		// The indentation flag is restored after the children, so switching it off affects only
		// this element's subtree and not its siblings.
		bool indented = writer.IsIndented();
		if (node.GetName() == StringTable.Get(1247207609))
		{
			writer.SetIndented(false);
		}

		foreach (var child in node.GetChildren())
		{
			WriteNode(child, writer);
		}

		writer.EndElement();
		writer.SetIndented(indented);
	}
	
	private static void WriteAttributes(TreeNode node, XmlDocumentWriter writer)
	{
		// Sorting makes attribute order independent of how the node stores them.
		List<string> names = new List<string>(node.GetAttributeNames());
		names.Sort();
		foreach (string name in names)
		{
			// This name is written by `WritePropertiesAttribute` instead.
			if (name == StringTable.Get(1247103895))
			{
				continue;
			}

			NamedValue2 attribute = node.GetAttribute(name);
			if (attribute == null)
			{
				continue;
			}

			// A matching element's attribute whose value is a key into the node's binary data is
			// replaced. The new value is a table-formatted string built from a MIME type, detected
			// from the bytes, and the Base64 of those bytes.
			if (node.GetBinaryData() != null && node.GetName() == StringTable.Get(1247211506) && name == StringTable.Get(1247103682) && node.GetBinaryData().ContainsKey(attribute.GetValue()))
			{
				byte[] data = node.GetBinaryData()[attribute.GetValue()];
				BlockKind3 kind = ByteTransform.DetectKind(data);
				string value = string.Format(StringTable.Get(1247103264), StyleRegistry.GetMimeType(kind), Convert.ToBase64String(data));
				writer.WriteAttribute(attribute.GetKey(), value);
			}
			else
			{
				writer.WriteAttribute(attribute.GetKey(), attribute.GetValue());
			}
		}

		WritePropertiesAttribute(node, writer);
		WriteExtraAttributes(node, writer);
	}
	
	private static void WritePropertiesAttribute(TreeNode node, XmlDocumentWriter writer)
	{
		PropertyBag2 properties = null;
		// The node's own properties are used when it has this attribute, or keeps defaults without
		// inherited properties. Otherwise its default properties are used when it lacks the
		// attribute. Nothing is written when the chosen bag is empty.
		if ((node.HasAttribute(StringTable.Get(1247103895)) || (node.KeepsDefaults() && !node.HasInheritedProperties())) && node.GetProperties().GetCount() > 0)
		{
			properties = node.GetProperties();
		}
		else if (!node.HasAttribute(StringTable.Get(1247103895)) && node.GetDefaultProperties().GetCount() > 0)
		{
			properties = node.GetDefaultProperties();
		}

		if (properties != null)
		{
			writer.WriteAttribute(StringTable.Get(1247103895), properties.Format());
		}
	}
	
	private static void WriteExtraAttributes(TreeNode node, XmlDocumentWriter writer)
	{
		if (node.GetExtraAttributes() == null)
		{
			return;
		}

		List<string> keys = new List<string>(node.GetExtraAttributes().Keys);
		keys.Sort();
		foreach (string key in keys)
		{
			if (string.IsNullOrEmpty(key))
			{
				continue;
			}

			string name = StringTable.Get(1247190173) + key;
			string value = node.GetExtraAttributes()[key];
			// Unless the node keeps defaults, a value equal to this table string is left out.
			if (!node.KeepsDefaults() && value == StringTable.Get(1247210547))
			{
				continue;
			}

			writer.WriteAttribute(name, value);
		}
	}
	
	private static void WriteText(TreeNode node, XmlDocumentWriter writer)
	{
		string text = EscapeXml(node.GetText());
		// Text under either of two element names is passed to `writer.Delete` rather than
		// reformatted.
		bool rawParent = node.IsText() && node.GetParent() != null && (node.GetParent().GetName() == StringTable.Get(1247207609) || node.GetParent().GetName() == StringTable.Get(1247207678));
		if (NodeRules.IsSkipped(node) || rawParent)
		{
			writer.Delete(text);
			return;
		}

		// Text is escaped before this choice, so both formatters only ever see escaped text.
		text = writer.IsIndented() ? IndentText(text) : CollapseWhitespace(text);
		bool hasMarker = text.Contains(StringTable.Get(1247032465));
		writer.WriteRawOrReader(text, hasMarker);
	}
	
	/// <summary>
	/// After trimming, each line's leading spaces become one tab per four plus the remainder as
	/// spaces. For example, six spaces before `x` become a tab and two spaces.
	/// </summary>
	private static string IndentText(string text)
	{
		int length = text.Length;
		var result = new StringBuilder(length);
		var line = new StringBuilder(length);
		int spaces = 0;
		bool atLineStart = true;
		text = text.Trim();
		foreach (char c in text)
		{
			if (atLineStart && c == ' ')
			{
				spaces++;
				continue;
			}

			atLineStart = false;
			line.Append(c);
			if (c != '\n')
			{
				continue;
			}

			if (line.Length > 0)
			{
				int tabs = spaces / 4;
				if (tabs > 0)
				{
					result.Append('\t', tabs);
				}

				int rest = spaces % 4;
				if (rest > 0)
				{
					result.Append(' ', rest);
				}

				result.Append(line);
			}

			spaces = 0;
			atLineStart = true;
			line.Length = 0;
		}

		if (line.Length > 0)
		{
			result.Append('\t', spaces / 4).Append(' ', spaces % 4);
			result.Append(line);
		}

		return result.ToString();
	}
	
	/// <summary>
	/// CR, LF and tabs are dropped without replacement, leading spaces are dropped, and a run of
	/// spaces becomes one space before the next character. Example: `"  a \n  b  "` becomes `"a
	/// b"`, and `"a\nb"` becomes `"ab"`.
	/// </summary>
	private static string CollapseWhitespace(string text)
	{
		var result = new StringBuilder(text.Length);
		uint spaces = 0;
		bool atStart = true;
		foreach (char c in text)
		{
			switch (c)
			{
				case '\r':
				case '\n':
				case '\t':
					continue;
			}

			if (atStart && c == ' ')
			{
				continue;
			}

			if (c == ' ')
			{
				spaces++;
				continue;
			}

			if (spaces > 0)
			{
				result.Append(' ');
			}

			result.Append(c);
			spaces = 0;
			atStart = false;
		}

		return result.ToString();
	}
	
	private static string EscapeXml(string text)
	{
		var result = new StringBuilder(text.Length);
		foreach (char c in text)
		{
			switch (c)
			{
				case '>':
					result.Append(StringTable.Get(1247086469));
					continue;
				case '<':
					result.Append(StringTable.Get(1247086472));
					continue;
				case '&':
					result.Append(StringTable.Get(1247086492));
					continue;
				case '\'':
					result.Append(StringTable.Get(1247392212));
					continue;
				case '"':
					result.Append(StringTable.Get(1247731172));
					continue;
			}

			result.Append(c);
		}

		return result.ToString();
	}
}
