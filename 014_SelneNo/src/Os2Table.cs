/*
 * Parses an OS/2 font table from a big-endian reader into fields and maps its selection flags to a
 * System.Drawing FontStyle. The constructor reads every field strictly in sequence, so the reader
 * must sit at the table start, and the version checks decide which fields are present and where
 * each later field is read from. Fields that a low version skips keep their default value of zero
 * or null.
 */
using System.Drawing;

/// <summary>
/// Represents the OS/2 table of a TrueType font.
/// </summary>
internal sealed class Os2Table
{
    internal ushort Version;

    internal short XAvgCharWidth;

    internal ushort WeightClass;

    internal ushort WidthClass;

    internal ushort FsType;

    internal short SubscriptXSize;

    internal short SubscriptYSize;

    internal short SubscriptXOffset;

    internal short SubscriptYOffset;

    internal short SuperscriptXSize;

    internal short SuperscriptYSize;

    internal short SuperscriptXOffset;

    internal short SuperscriptYOffset;

    internal short StrikeoutSize;

    internal short StrikeoutPosition;

    internal short FamilyClass;

    internal byte[] Panose;

    internal uint UnicodeRange1;

    internal uint UnicodeRange2;

    internal uint UnicodeRange3;

    internal uint UnicodeRange4;

    internal byte[] VendorId;

    internal ushort FsSelection;

    internal ushort FirstCharIndex;

    internal ushort LastCharIndex;

    internal short TypoAscender;

    internal short TypoDescender;

    internal short TypoLineGap;

    internal ushort WinAscent;

    internal ushort WinDescent;

    internal uint CodePageRange1;

    internal uint CodePageRange2;

    internal short XHeight;

    internal short CapHeight;

    internal ushort DefaultChar;

    internal ushort BreakChar;

    internal ushort MaxContext;

    /// <summary>
    /// Initializes a new instance of the <see cref="Os2Table"/> class.
    /// </summary>
    /// <param name="reader">The reader.</param>
    internal Os2Table(BigEndianReader4 reader)
    {
        // Version is read first because the branches below use it to decide whether the extra
        // Unicode ranges, code page ranges and trailing metrics are read at all.
        Version = reader.ReadUInt16();
        XAvgCharWidth = reader.ReadInt16();
        WeightClass = reader.ReadUInt16();
        WidthClass = reader.ReadUInt16();
        FsType = reader.ReadUInt16();
        SubscriptXSize = reader.ReadInt16();
        SubscriptYSize = reader.ReadInt16();
        SubscriptXOffset = reader.ReadInt16();
        SubscriptYOffset = reader.ReadInt16();
        SuperscriptXSize = reader.ReadInt16();
        SuperscriptYSize = reader.ReadInt16();
        SuperscriptXOffset = reader.ReadInt16();
        SuperscriptYOffset = reader.ReadInt16();
        StrikeoutSize = reader.ReadInt16();
        StrikeoutPosition = reader.ReadInt16();
        FamilyClass = reader.ReadInt16();
        // Panose is a fixed 10-byte block, so the fields after it start 10 bytes later whatever
        // its content.
        Panose = reader.ReadBytes(10);
        UnicodeRange1 = reader.ReadUInt32();
        // With version 0 only UnicodeRange1 is read here, UnicodeRange2 to 4 stay zero, and
        // VendorId is taken from the bytes right after UnicodeRange1.
        if (Version > 0)
        {
            UnicodeRange2 = reader.ReadUInt32();
            UnicodeRange3 = reader.ReadUInt32();
            UnicodeRange4 = reader.ReadUInt32();
        }

        VendorId = reader.ReadBytes(4);
        FsSelection = reader.ReadUInt16();
        FirstCharIndex = reader.ReadUInt16();
        LastCharIndex = reader.ReadUInt16();
        TypoAscender = reader.ReadInt16();
        TypoDescender = reader.ReadInt16();
        TypoLineGap = reader.ReadInt16();
        WinAscent = reader.ReadUInt16();
        WinDescent = reader.ReadUInt16();
        // Version 0 stops after WinDescent; versions 1 and up also read the two code page ranges.
        if (Version > 0)
        {
            CodePageRange1 = reader.ReadUInt32();
            CodePageRange2 = reader.ReadUInt32();
            // Only versions 2 and up carry XHeight through MaxContext, so a version 1 table leaves
            // these five fields zero.
            if (Version > 1)
            {
                XHeight = reader.ReadInt16();
                CapHeight = reader.ReadInt16();
                DefaultChar = reader.ReadUInt16();
                BreakChar = reader.ReadUInt16();
                MaxContext = reader.ReadUInt16();
            }
        }
    }

    /// <summary>
    /// Gets the font style.
    /// </summary>
    /// <returns>The font style.</returns>
    internal FontStyle GetFontStyle()
    {
        // Tests FsSelection bits 0, 1, 4 and 5 and ORs in the matching FontStyle values; for
        // example FsSelection 33 sets bits 0 and 5 and yields Italic and Bold, while 0 yields
        // Regular.
        int result = 0 | ((this.FsSelection & 1) != 0 ? (int)FontStyle.Italic : 0)
            | ((this.FsSelection & 2) != 0 ? (int)FontStyle.Underline : 0)
            | ((this.FsSelection & 16) != 0 ? (int)FontStyle.Strikeout : 0)
            | ((this.FsSelection & 32) != 0 ? (int)FontStyle.Bold : 0);
        return (FontStyle)result;
    }
}
