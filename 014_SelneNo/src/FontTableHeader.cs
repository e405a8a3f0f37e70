using System.Drawing;

/// <summary>
/// Font table header read from a big-endian stream.
/// </summary>
internal sealed class FontTableHeader
{
    /// <summary>The version.</summary>
    internal ushort version;

    /// <summary>The x offset.</summary>
    internal short xOffset;

    /// <summary>The weight.</summary>
    internal ushort weight;

    /// <summary>The width.</summary>
    internal ushort width;

    /// <summary>The height.</summary>
    internal ushort height;

    /// <summary>The minimum x.</summary>
    internal short minX;

    /// <summary>The minimum y.</summary>
    internal short minY;

    /// <summary>The maximum x.</summary>
    internal short maxX;

    /// <summary>The maximum y.</summary>
    internal short maxY;

    /// <summary>The italic angle.</summary>
    internal short italicAngle;

    /// <summary>The underline position.</summary>
    internal short underlinePosition;

    /// <summary>The underline thickness.</summary>
    internal short underlineThickness;

    /// <summary>The ascender.</summary>
    internal short ascender;

    /// <summary>The descender.</summary>
    internal short descender;

    /// <summary>The line gap.</summary>
    internal short lineGap;

    /// <summary>The spacing.</summary>
    internal short spacing;

    /// <summary>The panose bytes.</summary>
    internal byte[] panose;

    /// <summary>The checksum.</summary>
    internal uint checksum;

    /// <summary>The first extra value.</summary>
    internal uint extraA;

    /// <summary>The second extra value.</summary>
    internal uint extraB;

    /// <summary>The third extra value.</summary>
    internal uint extraC;

    /// <summary>The reserved bytes.</summary>
    internal byte[] reserved;

    /// <summary>The style flags.</summary>
    internal ushort style;

    /// <summary>The ranges.</summary>
    internal ushort ranges;

    /// <summary>The fsr value.</summary>
    internal ushort fsr;

    /// <summary>The base line.</summary>
    internal short baseLine;

    /// <summary>The bias.</summary>
    internal short bias;

    /// <summary>The shift.</summary>
    internal short shift;

    /// <summary>The charset.</summary>
    internal ushort charset;

    /// <summary>The count.</summary>
    internal ushort count;

    /// <summary>The first extra long value.</summary>
    internal uint extra1Long;

    /// <summary>The second extra long value.</summary>
    internal uint extra2Long;

    /// <summary>The slant.</summary>
    internal short slant;

    /// <summary>The skew.</summary>
    internal short skew;

    /// <summary>The first code.</summary>
    internal ushort code1;

    /// <summary>The second code.</summary>
    internal ushort code2;

    /// <summary>The third code.</summary>
    internal ushort code3;

    /// <summary>
    /// Initializes a new instance of the <see cref="FontTableHeader"/> class.
    /// </summary>
    /// <param name="originalStream">The stream.</param>
    internal FontTableHeader(BigEndianReader3 originalStream)
    {
        // Field order is the on-disk order; every read is big-endian, so moving a line shifts all
        // later fields.
        this.version = originalStream.ReadBigUInt16();

        this.xOffset = originalStream.ReadBigInt16();

        this.weight = originalStream.ReadBigUInt16();

        this.width = originalStream.ReadBigUInt16();

        this.height = originalStream.ReadBigUInt16();

        this.minX = originalStream.ReadBigInt16();
        this.minY = originalStream.ReadBigInt16();
        this.maxX = originalStream.ReadBigInt16();
        this.maxY = originalStream.ReadBigInt16();

        this.italicAngle = originalStream.ReadBigInt16();
        this.underlinePosition = originalStream.ReadBigInt16();
        this.underlineThickness = originalStream.ReadBigInt16();

        this.ascender = originalStream.ReadBigInt16();
        this.descender = originalStream.ReadBigInt16();
        this.lineGap = originalStream.ReadBigInt16();
        this.spacing = originalStream.ReadBigInt16();

        // Ten raw panose bytes, kept unparsed.
        this.panose = originalStream.ReadBytes(10);

        this.checksum = originalStream.ReadBigUInt32();

        // Version 0 headers lack these three values; they stay 0.
        if (this.version > 0)
        {
            this.extraA = originalStream.ReadBigUInt32();
            this.extraB = originalStream.ReadBigUInt32();
            this.extraC = originalStream.ReadBigUInt32();
        }

        // The reserved bytes are read so the reads that follow start at the right offset.
        this.reserved = originalStream.ReadBytes(4);

        this.style = originalStream.ReadBigUInt16();
        this.ranges = originalStream.ReadBigUInt16();
        this.fsr = originalStream.ReadBigUInt16();

        this.baseLine = originalStream.ReadBigInt16();
        this.bias = originalStream.ReadBigInt16();
        this.shift = originalStream.ReadBigInt16();

        this.charset = originalStream.ReadBigUInt16();
        this.count = originalStream.ReadBigUInt16();

        // Version 0 ends here; later fields keep their default of 0.
        if (this.version <= 0)
        {
            return;
        }

        this.extra1Long = originalStream.ReadBigUInt32();
        this.extra2Long = originalStream.ReadBigUInt32();

        // Version 1 ends after the two long values; only version 2 and up carry slant, skew and
        // the three codes.
        if (this.version <= 1)
        {
            return;
        }

        this.slant = originalStream.ReadBigInt16();
        this.skew = originalStream.ReadBigInt16();

        this.code1 = originalStream.ReadBigUInt16();
        this.code2 = originalStream.ReadBigUInt16();
        this.code3 = originalStream.ReadBigUInt16();
    }

    /// <summary>
    /// Gets the font style from the style flags.
    /// </summary>
    /// <returns>The <see cref="FontStyle"/>.</returns>
    internal FontStyle GetFontStyle()
    {
        // Maps style bits to FontStyle: bit 0x01 gives Italic (2), 0x02 gives Underline (4), 0x10
        // gives Strikeout (8), 0x20 gives Bold (1). Example: style 0x21 gives Bold|Italic, value
        // 3. Other bits are dropped.
        return (FontStyle)
            (0x00
                | ((this.style & 0x01) != 0 ? 0x02 : 0x00)
                | ((this.style & 0x02) != 0 ? 0x04 : 0x00)
                | ((this.style & 0x10) != 0 ? 0x08 : 0x00)
                | ((this.style & 0x20) != 0 ? 0x01 : 0x00));
    }
}
