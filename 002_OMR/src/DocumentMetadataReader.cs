/*
 * Reads a metadata XML stream: the base class is handed the stream, and the ParseDocument override
 * walks the reader element by element, keeping the text of five matched element names as title,
 * subject, keywords and two dates. The getters return whatever the last ParseDocument run stored.
 * Before any run they hold field defaults: null strings and arrays, and DateTime.MinValue dates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

/// <summary>
/// Reads title, subject, keywords and dates from a document's metadata section.
/// </summary>
internal sealed class DocumentMetadataReader : XmlSectionReader
{
    private string _title;

    private string _subject;

    private string[] _keywords;

    private DateTime _created;

    private DateTime _modified;

    public DocumentMetadataReader(Stream stream)
        : base(stream)
    {
    }

    public string GetTitle()
    {
        return _title;
    }

    public string GetSubject()
    {
        return _subject;
    }

    public string[] GetKeywords()
    {
        return _keywords;
    }

    public DateTime GetCreated()
    {
        return _created;
    }

    public DateTime GetModified()
    {
        return _modified;
    }

    protected override void ParseDocument(XmlReader reader)
    {
        // Each run resets every field first, so values from an earlier parse never leak into this
        // one; MaxValue marks a date that is absent.
        _title = string.Empty;
        _subject = string.Empty;
        _created = DateTime.MaxValue;
        _modified = DateTime.MaxValue;
        var keywords = new List<string>();

        while (!reader.EOF)
        {
            // Text, whitespace and end-tag nodes are stepped over one at a time until the next
            // element or end of input.
            if (reader.NodeType != XmlNodeType.Element)
            {
                reader.Read();
                continue;
            }

            // Names are lower-cased before comparing, so an element spelled in any letter case
            // matches.
            var elementName = reader.LocalName.ToLower();
            if (elementName == StringResolver.Lookup(-1098449518))
            {
                _title = reader.ReadString();
            }
            else if (elementName == StringResolver.Lookup(-1098449428))
            {
                _subject = reader.ReadString();
            }
            else if (elementName == StringResolver.Lookup(-1098449415))
            {
                // Keywords accumulate, so three matching elements give a three-entry array in
                // document order.
                keywords.Add(reader.ReadString());
            }
            else if (elementName == StringResolver.Lookup(-1098449457))
            {
                _created = ParseDate(reader.ReadString());
            }
            else if (elementName == StringResolver.Lookup(-1098449882))
            {
                _modified = ParseDate(reader.ReadString());
            }
            else
            {
                // Unmatched elements advance by one node, so their children are still visited and
                // can match.
                reader.Read();
            }
        }

        // With no keyword elements, this stores an empty array, not null.
        _keywords = keywords.ToArray();
    }

    /// <summary>
    /// Converts a date string that must match one exact pattern in the invariant culture; a
    /// non-empty string in any other shape makes ParseExact throw FormatException.
    /// </summary>
    private static DateTime ParseDate(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            return DateTime.ParseExact(value, StringResolver.Lookup(-1098449870), CultureInfo.InvariantCulture);
        }

        // Null or empty text yields MaxValue, the same value as a missing element.
        return DateTime.MaxValue;
    }
}
