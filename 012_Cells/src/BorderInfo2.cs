/*
 * Reads a border description from a ByteReader2 stream of tagged fields and maps it to a
 * BorderStyle2. ReadBorder creates an instance with solid, 1.0-thick defaults and Parse fills in
 * the color and thickness. ReadStyleAndDashes handles a nested block that holds the line kind and
 * the dash lengths. GetBorderStyle then classifies the result.
 */
using System.Drawing;

internal sealed class BorderInfo2
{
    internal double Thickness;
    internal Color LineColor;
    internal int LineKind;
    internal DoubleList Dashes;

    internal BorderInfo2()
    {
        // If no kind or thickness field is read, these defaults make GetBorderStyle return Thin.
        this.LineKind = 1;
        this.Thickness = 1.0;
    }

    internal BorderStyle2 GetBorderStyle()
    {
        switch (this.LineKind)
        {
            case 0:
                // Dashes is created only when a value is added, so when it is non-null it holds at
                // least one entry. A first dash of 1.5 gives Dotted and 3.0 gives Dashed.
                if ((this.Dashes != null) && (this.Dashes[0] < 2.0))
                {
                    return BorderStyle2.Dotted;
                }
                return BorderStyle2.Dashed;

            case 1:
                // Solid lines are binned by thickness with inclusive upper bounds: 0.5 is Hair,
                // 0.75 is Thin, 1.5 is Medium and 2.5 is Thick.
                if (this.Thickness <= 0.5)
                {
                    return BorderStyle2.Hair;
                }
                if (this.Thickness <= 1.0)
                {
                    return BorderStyle2.Thin;
                }
                if (this.Thickness <= 2.0)
                {
                    return BorderStyle2.Medium;
                }
                return BorderStyle2.Thick;

            case 2:
                // Kind 2 and any kind not listed here both give None.
                return BorderStyle2.None;
        }
        return BorderStyle2.None;
    }

    internal static BorderInfo2 ReadBorder(ByteReader2 reader)
    {
        BorderInfo2 border = new BorderInfo2();
        border.Parse(reader);
        return border;
    }

    private void Parse(ByteReader2 reader)
    {
        // Each block starts with a length prefix, and tags are then read until one with field
        // number 0 ends it. Unlisted fields are skipped by their tag so that later fields still
        // line up.
        reader.ReadLengthPrefix();
        while (true)
        {
            ReadToken token = reader.ReadTagWire();
            switch (token.FieldNumber)
            {
                case 0:
                    return;

                case 1:
                    this.LineColor = ColorReader.ReadColor(reader);
                    continue;

                case 2:
                    this.Thickness = reader.ReadFloat();
                    continue;

                case 9:
                    this.ReadStyleAndDashes(reader);
                    continue;
            }
            reader.SkipField(token.Tag);
        }
    }

    internal void ReadStyleAndDashes(ByteReader2 reader)
    {
        reader.ReadLengthPrefix();
        while (true)
        {
            ReadToken token = reader.ReadTagWire();
            switch (token.FieldNumber)
            {
                case 0:
                    return;

                case 1:
                    this.LineKind = reader.ReadEnum();
                    continue;

                case 4:
                    if (this.Dashes is null)
                    {
                        this.Dashes = new DoubleList(4, 4);
                    }
                    // Each occurrence of this repeated field appends one dash length, in stream
                    // order.
                    this.Dashes.Add((double) reader.ReadFloat());
                    continue;
            }
            reader.SkipField(token.Tag);
        }
    }
}
