/*
 * Parses a fixed header from a BigEndianReader3 field by field in stream order. It rejects the
 * input with NotSupportedException when Key or Magic does not hold its expected constant, and it
 * maps the Flags bits to a System.Drawing FontStyle.
 */
using System;
using System.Drawing;

internal sealed class FontResourceHeader
{
    internal uint Key;
    internal uint Length;
    internal uint Checksum;
    internal uint Magic;
    internal ushort InchPerMM;
    internal ushort Style;
    internal short Escapement;
    internal short Orientation;
    internal short Weight;
    internal short Italic;
    internal ushort Flags;
    internal ushort Charset;
    internal short SuperScript;
    internal short SubScript;
    internal short Underline;

    internal FontResourceHeader(BigEndianReader3 reader)
    {
        this.Key = reader.ReadBigUInt32();
        // The key is checked before anything else is read, so a wrong key stops parsing after the
        // first value.
        if (this.Key != 65536u)
            throw new NotSupportedException("Not valid header key signature for placeable metafile type. Expected 0x9AC6CDD7.");

        this.Length = reader.ReadBigUInt32();

        this.Checksum = reader.ReadBigUInt32();
        this.Magic = reader.ReadBigUInt32();

        if (this.Magic != 1594834165u)
            throw new NotSupportedException("Not valid placeable metafile header dummy signature. Expected 'SSAW'.");

        this.InchPerMM = reader.ReadBigUInt16();
        this.Style = reader.ReadBigUInt16();

        // These four 32-bit values between Style and Escapement are read only to move past them.
        reader.ReadBigInt32();
        reader.ReadBigInt32();
        reader.ReadBigInt32();
        reader.ReadBigInt32();

        this.Escapement = reader.ReadBigInt16();
        this.Orientation = reader.ReadBigInt16();
        this.Weight = reader.ReadBigInt16();
        this.Italic = reader.ReadBigInt16();
        this.Flags = reader.ReadBigUInt16();
        this.Charset = reader.ReadBigUInt16();
        this.SuperScript = reader.ReadBigInt16();
        this.SubScript = reader.ReadBigInt16();
        this.Underline = reader.ReadBigInt16();
    }

    internal FontStyle GetFontStyle()
    {
        // Bits 1, 2 and 4 of Flags give Bold, Italic and Underline, and other bits are ignored;
        // e.g. Flags 5 gives Bold | Underline. The Italic and Underline fields are not consulted.
        return (FontStyle)(((Flags & 1) == 0 ? 0 : (int)FontStyle.Bold) | ((Flags & 2) == 0 ? 0 : (int)FontStyle.Italic) | ((Flags & 4) == 0 ? 0 : (int)FontStyle.Underline));
    }
}
