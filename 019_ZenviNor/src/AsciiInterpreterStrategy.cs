/*
 * Parses triangular facets from a byte stream, one facet per call. TryReadFacetText decodes bytes
 * one at a time through the string parser until a terminator appears, then cuts the text so it
 * starts at a facet marker. Three normal numbers are taken from between two markers, and three
 * vertex lines from between two others. Init must run first: it supplies the decoder and parser
 * and resets the read position, and TryGetNext returns false while either is null. The position
 * carries over between calls, so a call resumes after the bytes the previous call consumed.
 * VerifyFileHeader only scores a header string and changes no state.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using ZenviNor.FileFormats.Stp.StpLibrary.Core.Interfaces.InterpreterFactory;
using ZenviNor.FileFormats.Stp.StpLibrary.Core.Models;
using ZenviNor.FileFormats.Stp;
using System.Globalization;
using ZenviNor.FileFormats.Stp.StpLibrary.Core;

internal sealed class AsciiInterpreterStrategy : ZenviNor.FileFormats.Stp.StpLibrary.Core.Interfaces.InterpreterFactory.IStpInterpreterStrategy
{
    private IBinaryStringParser stringParser;

    private IStreamDecoder streamDecoder;

    /// <summary>
    /// Byte offset of the next byte to read. TryReadFacetText advances it by one per decoded byte,
    /// and only Init resets it to zero.
    /// </summary>
    private int position;

    public int ParameterCount { get { return 2; } }

    /// <summary>
    /// The vertex block is split into lines on this single separator string, with empty entries
    /// dropped.
    /// </summary>
    public string[] GetSeparators()
    {
        return (new[] { ResourceStrings2.GetString(-923331041) });
    }

    private IBinaryStringParser GetStringParser()
    {
        return this.stringParser;
    }

    private void SetStringParser(IBinaryStringParser parser)
    {
        this.stringParser = parser;
    }

    private IStreamDecoder GetStreamDecoder()
    {
        return this.streamDecoder;
    }

    private void SetStreamDecoder(IStreamDecoder decoder)
    {
        this.streamDecoder = decoder;
    }

    private int GetPosition()
    {
        return this.position;
    }

    private void SetPosition(int value)
    {
        this.position = value;
    }

    /// <summary>
    /// Returns a score from 0 to 2. One point is given when the start pattern matches at offset 0,
    /// and one when the header ends with the marker TryReadFacetText uses to locate a facet. For
    /// example, a header that passes only the start test scores 1.
    /// </summary>
    public int VerifyFileHeader(string header)
    {
        var result = 0;
        if (HasHeaderStart(header))
            result++;

        if (HasHeaderEnd(header))
            result++;

        return result;
    }

    public void Init(IStreamDecoder decoder, IBinaryStringParser parser)
    {
        // Resetting the position here lets one strategy instance be reused for a new stream,
        // starting from its first byte.
        this.SetPosition(0);
        this.SetStreamDecoder(decoder);
        this.SetStringParser(parser);
    }

    public bool TryGetNext(out TriangularFacet triangularFacet)
    {
        if (this.GetStreamDecoder() == null)
        {
            triangularFacet = null;
            return false;
        }

        if (this.GetStringParser() == null)
        {
            triangularFacet = null;
            return false;
        }

        // Reading consumes bytes even when later parsing fails, so a malformed facet is skipped
        // rather than reread on the next call.
        if (!this.TryReadFacetText(out string facetText))
        {
            triangularFacet = null;
            return false;
        }

        if (!this.TryGetNormalValues(facetText, out string[] normalValues))
        {
            triangularFacet = null;
            return false;
        }

        if (!this.TryParseNormal(normalValues, out NormalDataUnit normal))
        {
            triangularFacet = null;
            return false;
        }

        if (!this.TryGetVertexLines(facetText, out string[] vertexLines))
        {
            triangularFacet = null;
            return false;
        }

        // TryGetVertexLines returns exactly three lines, so indexes 0 to 2 are in range. Any
        // vertex that fails to parse discards the whole facet.
        var outlorrivans = new VertexDataUnit[3];
        for (int index = 0; index < 3; index++)
        {
            if (!this.TryParseVertex(vertexLines[index], out outlorrivans[index]))
            {
                triangularFacet = null;
                return false;
            }
        }

        triangularFacet = new TriangularFacet
        {
            Normal = normal,
            Vertex1 = outlorrivans[0],
            Vertex2 = outlorrivans[1],
            Vertex3 = outlorrivans[2],
        };

        // No colour is read from the text, so every facet built here gets a new ColorDataUnit with
        // its flag cleared.
        var cdu = new ColorDataUnit();
        cdu.SetFlag(false);
        triangularFacet.ColorData = cdu;

        return true;
    }

    private bool TryParseVertex(string line, out VertexDataUnit vertex)
    {
        // Runs of the replace pattern collapse into one delimiter, and the line is then split on
        // it. Convert.ToChar throws unless the replacement string is exactly one character.
        string[] values = Regex.Replace(line.Trim(), ResourceStrings2.GetString(-923434689), ResourceStrings2.GetString(-923334665)).Split(Convert.ToChar(ResourceStrings2.GetString(-923334665)));
        // Exactly three fields are required, so a line with an extra token or a missing coordinate
        // yields false.
        if (values.Length != 3)
        {
            vertex = null;
            return false;
        }

        // Invariant culture keeps the decimal point independent of the machine locale, and
        // NumberStyles.Float accepts a sign and an exponent, so "-1.5e2" parses as -150.
        if (!float.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x))
        {
            vertex = null;
            return false;
        }

        if (!float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var y))
        {
            vertex = null;
            return false;
        }

        if (!float.TryParse(values[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var z))
        {
            vertex = null;
            return false;
        }

        vertex = new VertexDataUnit();
        vertex.SetVertexX(x);
        vertex.SetVertexY(y);
        vertex.SetVertexZ(z);
        return true;
    }

    private bool TryGetVertexLines(string text, out string[] lines)
    {
        // The block starts right after the first case-insensitive match of this pattern. It ends
        // at the first occurrence of the end marker anywhere in the text, so an end marker found
        // at or before the start fails the end <= start check.
        var match = Regex.Match(text, ResourceStrings2.GetString(-923434747), RegexOptions.IgnoreCase);
        if (!match.Success)
        {
            lines = null;
            return false;
        }

        var start = match.Index;
        if (start == -1)
        {
            lines = null;
            return false;
        }

        start += match.Length;
        var end = text.IndexOf(ResourceStrings2.GetString(-923434727), StringComparison.OrdinalIgnoreCase);
        if (end == -1)
        {
            lines = null;
            return false;
        }

        if (end <= start)
        {
            lines = null;
            return false;
        }

        // Trimming and RemoveEmptyEntries remove surrounding whitespace and blank lines, so the
        // count check sees only real lines.
        lines = text.Substring(start, end - start).Trim().Split(GetSeparators(), StringSplitOptions.RemoveEmptyEntries);
        if (lines.Length != 3)
        {
            lines = null;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Applies the same rules as TryParseVertex, but to fields already split by TryGetNormalValues.
    /// All three must parse before the unit is created.
    /// </summary>
    private bool TryParseNormal(string[] values, out NormalDataUnit normal)
    {
        if (values.Length != 3)
        {
            normal = null;
            return false;
        }

        if (!float.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
        {
            normal = null;
            return false;
        }

        if (!float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            normal = null;
            return false;
        }

        if (!float.TryParse(values[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float z))
        {
            normal = null;
            return false;
        }

        normal = new NormalDataUnit();
        normal.SetNormalX(x);
        normal.SetNormalY(y);
        normal.SetNormalZ(z);
        return true;
    }

    private bool TryGetNormalValues(string text, out string[] values)
    {
        // The numbers begin six characters past the start of the first case-insensitive occurrence
        // of this marker. If the marker is found at index 10, reading starts at 16.
        var start = text.IndexOf(ResourceStrings2.GetString(-923434261), StringComparison.OrdinalIgnoreCase);
        if (start == -1)
        {
            values = null;
            return false;
        }

        start += 6;

        // The normal text ends at the first match of this pattern, which must lie after that start
        // point.
        var match = Regex.Match(text, ResourceStrings2.GetString(-923434242), RegexOptions.IgnoreCase);
        if (!match.Success)
        {
            values = null;
            return false;
        }

        var end = match.Index;
        if (end == -1)
        {
            values = null;
            return false;
        }

        if (end <= start)
        {
            values = null;
            return false;
        }

        var normalText = text.Substring(start, end - start).Trim();
        // The normalisation and split match TryParseVertex, so normal and vertex fields follow the
        // same delimiter rules.
        normalText = Regex.Replace(normalText, ResourceStrings2.GetString(-923434689), ResourceStrings2.GetString(-923334665));
        values = normalText.Split(Convert.ToChar(ResourceStrings2.GetString(-923334665)));
        if (values.Length != 3)
        {
            values = null;
            return false;
        }

        return true;
    }

    private bool TryReadFacetText(out string text)
    {
        var builder = new StringBuilder();
        // When the decoder cannot report a length, the read is abandoned before any byte is
        // consumed.
        if (!this.GetStreamDecoder().TryReadLength(out long length))
        {
            text = string.Empty;
            return false;
        }

        // Each pass appends one decoded byte. This EndsWith overload is culture-sensitive and
        // case-sensitive, unlike the ordinal ignore-case searches elsewhere in the class.
        while (!builder.ToString().EndsWith(ResourceStrings2.GetString(-923434293)))
        {
            var offset = this.GetPosition();
            var readCount = this.GetStreamDecoder().ReadBytes(offset, 1, out byte[] bytes);
            // A short read or an undecodable byte ends the loop without advancing the position,
            // and the terminator check below then fails.
            if (readCount != 1 || !this.GetStringParser().TryDecode(bytes, out string decoded))
            {
                break;
            }

            builder.Append(decoded);
            var current = this.GetPosition();
            this.SetPosition(current + 1);
        }

        text = builder.ToString();
        if (!text.EndsWith(ResourceStrings2.GetString(-923434293)))
        {
            text = string.Empty;
            return false;
        }

        // Anything before the first case-insensitive facet marker is dropped, such as leftover
        // header text. Text that has no marker fails.
        var startIndex = text.IndexOf(ResourceStrings2.GetString(-923434595), StringComparison.OrdinalIgnoreCase);
        if (startIndex == -1)
        {
            text = string.Empty;
            return false;
        }

        text = text.Substring(startIndex, text.Length - startIndex);
        return true;
    }

    private bool HasHeaderStart(string header)
    {
        var match = Regex.Match(header, ResourceStrings2.GetString(-923434276), RegexOptions.IgnoreCase);
        // Regex.Match can succeed anywhere in the string, so the index check requires the pattern
        // at the very start.
        return match.Success && match.Index == 0;
    }

    private bool HasHeaderEnd(string header)
    {
        return header.EndsWith(ResourceStrings2.GetString(-923434595), StringComparison.OrdinalIgnoreCase);
    }
}
