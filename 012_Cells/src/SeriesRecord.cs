/*
 * Reads a series description from ByteReader2's tag stream into public fields. Read loops over
 * tags, stores each known field number, skips unknown ones by wire type, and returns at field
 * number 0. Field 8 opens a length-prefixed nested block handled by ReadDetails, which sends its
 * field 1 to ReadMarker; each nested reader loops the same way and returns at its own field 0.
 * Some fields can be set from two levels, and whichever is read last is kept.
 */
using System.Collections.Generic;

internal sealed class SeriesRecord
{
    /// <summary>
    /// Created in the constructor, so each repeated field 1 appends. Every other field stays null
    /// when its tag is absent.
    /// </summary>
    internal List<Header2> Entries;
    internal Header2 Category;
    internal Header2 Values;
    internal Header2 Labels;
    internal Header2 Extension;
    internal Header2 Reference;
    internal string Title;
    internal string Subtitle;
    internal double[] Samples;
    internal Header2 Marker;
    internal Header2 Axis;
    internal Header2 Trendline;
    internal Header2 ErrorBars;
    internal Header2 DataLabels;
    internal string Format;
    internal string Caption;

    internal SeriesRecord()
    {
        Entries = new List<Header2>();
    }

    internal static SeriesRecord Read(ByteReader2 xmlReader)
    {
        SeriesRecord parser = new SeriesRecord();

        while (true)
        {
            ReadToken token = xmlReader.ReadTagWire();

            switch (token.fieldNumber)
            {
                // Field number 0 is the only way out of the loop.
                case 0:
                    return parser;

                case 1:
                    parser.Entries.Add(Header2.Read(xmlReader));
                    break;

                case 8:
                    parser.ReadDetails(xmlReader);
                    break;

                case 3:
                    // Axis is also set by field 4 inside the details block, and Extension by field
                    // 12 there.
                    parser.Axis = Header2.Read(xmlReader);
                    break;

                case 4:
                    parser.Category = Header2.Read(xmlReader);
                    break;

                case 5:
                    parser.Values = Header2.Read(xmlReader);
                    break;

                case 6:
                    parser.Labels = Header2.Read(xmlReader);
                    break;

                case 7:
                    parser.Reference = Header2.Read(xmlReader);
                    break;

                case 9:
                    parser.Extension = Header2.Read(xmlReader);
                    break;

                case 10:
                    parser.Title = xmlReader.ReadString();
                    break;

                case 11:
                    parser.Subtitle = xmlReader.ReadString();
                    break;
                case 12:
                    parser.Samples = jat.bvas(xmlReader);
                    break;

                // Unknown fields are skipped by wire type so the next tag is read from the right
                // position.
                default:
                    xmlReader.SkipField(token.wireType);
                    break;
            }

        }
    }

    void ReadDetails(ByteReader2 xmlReader)
    {
        // The length prefix is consumed first, then tags are read until field number 0.
        xmlReader.ReadLengthPrefix();
        while (true)
        {
            ReadToken token = xmlReader.ReadTagWire();

            switch (token.fieldNumber)
            {
                case 0:
                    return;

                case 1:
                    // Only field 7 inside the marker block is kept; all other fields there are
                    // skipped.
                    ReadMarker(xmlReader);
                    break;

                case 3:
                    Caption = xmlReader.ReadString();
                    break;

                case 4:
                    Axis = Header2.Read(xmlReader);
                    break;

                case 5:
                    Trendline = Header2.Read(xmlReader);
                    break;

                case 6:
                    ErrorBars = Header2.Read(xmlReader);
                    break;

                case 7:
                    DataLabels = Header2.Read(xmlReader);
                    break;

                case 9:
                    Format = xmlReader.ReadString();
                    break;

                case 12:
                    Extension = Header2.Read(xmlReader);
                    break;

                default:
                    xmlReader.SkipField(token.wireType);
                    break;
            }
        }
    }

    void ReadMarker(ByteReader2 xmlReader)
    {
        xmlReader.ReadLengthPrefix();
        while (true)
        {
            ReadToken token = xmlReader.ReadTagWire();

            switch (token.fieldNumber)
            {
                case 0:
                    return;

                case 7:
                    Marker = Header2.Read(xmlReader);
                    break;

                default:
                    xmlReader.SkipField(token.wireType);
                    break;
            }
        }
    }
}
