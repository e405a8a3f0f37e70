/*
 * Parses a run of named entries from a TokenReader2 into a header holding colors, transparency, a
 * color-type string and a gamma value. Read loops over names and stores each recognized one. It
 * stops on an unknown name or on a name already stored, pushing that token back with Unread so the
 * caller reads it next. Null fields and an int.MinValue gamma mark entries that were not read, and
 * IsEmpty reports when none were. The color type stays a string until GetColorType converts it to
 * a LineRule.
 */
using System;

internal sealed class ImageHeader
{
    private ColorSet colors;
    private TransparencyInfo transparency;
    private string colorType;
    /// <summary>
    /// int.MinValue is the "not read" marker that IsSet and IsEmpty test, so a gamma read as
    /// exactly int.MinValue counts as absent.
    /// </summary>
    private int gamma = int.MinValue;

    public ImageHeader()
    {
    }

    internal static ImageHeader Read(TokenReader2 reader)
    {
        ImageHeader header = new ImageHeader();

        string name = reader.ReadName();

        while (name != null)
        {
            if (name == StringTable.Get(1247167609))
            {
                header.colorType = reader.ReadString();
            }
            else if (name == StringTable.Get(1247038745))
            {
                header.gamma = reader.ReadInt();
            }
            else if (name == StringTable.Get(1247173076))
            {
                header.SetColors(ColorSet.Read(reader));
            }
            else if (name == StringTable.Get(1247170034))
            {
                header.SetTransparency(TransparencyInfo.Read(reader));
            }
            else
            {
                // An unrecognized name ends the header; pushing it back lets the caller parse it
                // instead.
                reader.Unread();
                return header;
            }

            name = reader.ReadName();

            // A name whose field is already filled also ends the header, so a second occurrence is
            // left for the caller rather than overwriting the first.
            if (header.IsSet(name))
            {
                reader.Unread();
                return header;
            }
        }

        // Reached when ReadName returns null, which ends the loop.
        return header;
    }

    private static LineRule ParseColorType(string value)
    {
        if (value == StringTable.Get(1247210615))
            return LineRule.Auto;
        if (value == StringTable.Get(1247167597))
            return LineRule.Exact;
        if (value == StringTable.Get(1247167576))
            return LineRule.AtLeast;
        if (value == StringTable.Get(1247167555))
            return LineRule.Point;
        if (value == StringTable.Get(1247167538))
            return LineRule.Multiple;

        // An unmatched value throws, and so does a header with no color type: a null colorType
        // matches none of the comparisons above.
        throw new ArgumentOutOfRangeException(StringTable.Get(1247167526), string.Format(StringTable.Get(1247167507), value));
    }

    private bool IsSet(string name)
    {
        if (name == StringTable.Get(1247038745))
            return gamma != int.MinValue;
        if (name == StringTable.Get(1247173076))
            return GetColors() != null;
        if (name == StringTable.Get(1247170034))
            return GetTransparency() != null;
        if (name == StringTable.Get(1247167609))
            return colorType != null;

        return false;
    }

    internal bool IsEmpty()
    {
        // True only when none of the four entries was read.
        return colorType == null && gamma == int.MinValue && GetColors() == null && GetTransparency() == null;
    }

    internal LineRule GetColorType()
    {
        return ParseColorType(colorType);
    }

    internal int GetGamma()
    {
        return gamma;
    }

    internal ColorSet GetColors()
    {
        return colors;
    }

    private void SetColors(ColorSet value)
    {
        colors = value;
    }

    internal TransparencyInfo GetTransparency()
    {
        return transparency;
    }

    private void SetTransparency(TransparencyInfo value)
    {
        transparency = value;
    }
}
