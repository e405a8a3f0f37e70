using System.Text.RegularExpressions;
using System.Xml;
using System.Collections.Generic;
using System.IO;

internal sealed class XmlHelper2
{
    /// <summary>
    /// Get the content from provided open and close HTML tags
    /// </summary>
    /// <param name="data">The data to read from</param>
    /// <param name="tag">The tag name</param>
    /// <returns></returns>
    public static string ExtractGroupValue(string data, string tag)
    {
        // The tag text goes into the pattern unescaped; without Singleline the dot does not match
        // newlines, so content spanning lines is missed, and only the first match is used.
        Regex regex = new Regex(@"<" + tag + "([^>]*)>(?<Content>.+?)</" + tag + ">");
        // When nothing matches, the group is empty and the result is an empty string.
        return regex.Match(data).Groups["Content"].Value;
    }

    /// <summary>
    /// Get tag attributes from provided string in form of list
    /// </summary>
    /// <param name="data">The data to read from</param>
    /// <param name="tag">The tag name</param>
    /// <param name="doc">The document object to create attribute to</param>
    /// <returns></returns>
    public static List<XmlAttribute> ParseXmlAttributes(string data, string tag, XmlDocument doc)
    {
        var result = new List<XmlAttribute>();

        // A closing tag is added so that a bare opening tag parses as a whole element.
        data = data + ResourceStrings2.GetString(-923405272) + tag + ">";

        // Input made of nothing but angle brackets and whitespace returns an empty list.
        if (string.IsNullOrEmpty(data.Replace("<", string.Empty).Replace(">", string.Empty).Trim()))
        {
            return result;
        }

        var reader = new XmlTextReader(new StringReader(data)) { ProhibitDtd = true };
        try
        {
            while (reader.Read())
            {
                if (reader.HasAttributes)
                {
                    for (var i = 0; i < reader.AttributeCount; i++)
                    {
                        reader.MoveToAttribute(i);
                        // Attribute names are lowercased; only the first element that has
                        // attributes is read.
                        var xmlAttribute = doc.CreateAttribute(reader.Name.ToLowerInvariant());
                        xmlAttribute.Value = reader.Value;
                        result.Add(xmlAttribute);
                    }

                    break;
                }
            }
        }
        catch { }
        return result;
    }
}
