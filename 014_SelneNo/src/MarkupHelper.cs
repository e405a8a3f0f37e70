using System.Xml;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;

/// <summary>
/// Represents various helper methods for working with markup strings internally.
/// </summary>
internal sealed class MarkupHelper
{
	private MarkupHelper()
	{
	}

	/// <summary>
	/// Tries the extract using specified pattern.
	/// </summary>
	/// <param name="source">The source.</param>
	/// <param name="pattern">The regular expression pattern.</param>
	/// <returns>The extracted string.</returns>
	public static string ExtractGroup(string source, string pattern)
	{
		Regex regex = new Regex(StringTable.GetString(1522931383) + pattern + StringTable.GetString(1522928583) + pattern + StringTable.GetString(1522931391));
		Match valueMatch = regex.Match(source);
		return valueMatch.Groups[StringTable.GetString(1522928570)].Value;
	}

	/// <summary>
	/// Loads the attributes from the specified inner XML.
	/// </summary>
	/// <param name="innerXml">Inner XML string.</param>
	/// <param name="tagName">Name of the tag.</param>
	/// <param name="document">Base document for loading attributes.</param>
	/// <returns>A list of xml attributes.</returns>
	public static List<XmlAttribute> ParseAttributes(string innerXml, string tagName, XmlDocument document)
	{
		List<XmlAttribute> attributes = new List<XmlAttribute>();
		innerXml = innerXml + StringTable.GetString(1522928552) + tagName + StringTable.GetString(1522931391);

		if (string.IsNullOrEmpty(innerXml.Replace(StringTable.GetString(1522931383), string.Empty).Replace(StringTable.GetString(1522931391), string.Empty).Trim())) return attributes;

		XmlTextReader reader = new XmlTextReader(new StringReader(innerXml));
		reader.ProhibitDtd = true;
		try
		{
			while (reader.Read())
			{
				if (reader.HasAttributes)
				{
					for (int i = 0; i < reader.AttributeCount; i++)
					{
						reader.MoveToAttribute(i);
						XmlAttribute attr = document.CreateAttribute(reader.Name.ToLowerInvariant());
						attr.Value = reader.Value;
						attributes.Add(attr);
					}
					break;
				}
			}
		}
		catch
		{
		}
		return attributes;
	}
}
