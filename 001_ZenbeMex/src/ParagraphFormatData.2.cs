/*
 * Decodes one paragraph's formatting from a fixed 16-byte binary record: six single bytes, two of
 * them bit fields, followed by five 16-bit integers. The constructor reads the fields in stream
 * order, so the read sequence must match the record layout exactly. A short stream makes
 * BinaryReader throw EndOfStreamException.
 */
using System.IO;
using ZenbeMex;

internal sealed class ParagraphFormatData
{
    internal ParagraphAlignment Alignment;
    internal int SpaceAfter;
    internal int LineSpacing;
    internal byte StyleIndex;
    internal byte ListIndex;
    internal byte ListLevel;
    internal byte OutlineLevel;
    internal int LeftIndent;
    internal int RightIndent;
    internal int SpaceBefore;
    internal bool KeepTogether;
    internal bool KeepWithNext;
    internal bool PageBreakBefore;
    internal bool SuppressLineNumbers;
    internal bool WidowControl;
    internal bool SuppressAutoHyphens;
    internal bool Bidi;
    internal bool ContextualSpacing;
    internal bool MirrorIndents;

    internal ParagraphFormatData(BinaryReader reader)
    {
        StyleIndex = reader.ReadByte();
        ListIndex = reader.ReadByte();
        ListLevel = reader.ReadByte();
        // Bits 0-1 hold the alignment and bits 2-7 one flag each. For example, 0x0D gives
        // alignment value 1 with KeepTogether and KeepWithNext set.
        byte flags = reader.ReadByte();
        Alignment = (ParagraphAlignment)(flags & 3);
        KeepTogether = (flags & 4) != 0;
        KeepWithNext = (flags & 8) != 0;
        PageBreakBefore = (flags & 16) != 0;
        SuppressLineNumbers = (flags & 32) != 0;
        WidowControl = (flags & 64) != 0;
        SuppressAutoHyphens = (flags & 128) != 0;
        // Only bits 0-2 of this byte are read; the other bits are ignored.
        byte extraFlags = reader.ReadByte();
        ContextualSpacing = (extraFlags & 1) != 0;
        Bidi = (extraFlags & 2) != 0;
        MirrorIndents = (extraFlags & 4) != 0;
        OutlineLevel = reader.ReadByte();
        // Each value is a little-endian signed 16-bit number widened to int, so these fields range
        // from -32768 to 32767.
        LeftIndent = reader.ReadInt16();
        RightIndent = reader.ReadInt16();
        SpaceBefore = reader.ReadInt16();
        SpaceAfter = reader.ReadInt16();
        LineSpacing = reader.ReadInt16();
    }
}
