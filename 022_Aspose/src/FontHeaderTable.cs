/*
 * Reads a font header table field by field from a FontReader and writes it back in the same order.
 * The data is a 32-bit version followed by sixteen 16-bit fields. The constructor rejects any
 * version other than 65536 before reading further, so a built instance always holds version 65536.
 * WriteContent emits the fields through a big-endian writer in the order they were read, which
 * keeps the table layout on a round trip.
 */
using System;

/// <summary>
/// Represents a font header table.
/// </summary>
internal sealed class FontHeaderTable : ContentWriterBase
{
    internal uint version;
    /// <summary>
    /// The font revision is held as two 16-bit halves. The high half is read and written first.
    /// </summary>
    internal short fontRevisionHigh;
    internal short fontRevisionLow;
    /// <summary>
    /// The field is stored as read and written back unchanged. Nothing in this class recomputes it.
    /// </summary>
    internal short checksumAdjustment;
    internal ushort magicNumber;
    internal short flags;
    internal short unitsPerEm;
    internal short createdHigh;
    internal short createdLow;
    internal short modifiedHigh;
    internal short modifiedLow;
    /// <summary>
    /// xMin, yMin, xMax and yMax are copied through as signed 16-bit values.
    /// </summary>
    internal short xMin;
    internal short yMin;
    internal short xMax;
    internal short yMax;
    internal short macStyle;
    internal ushort lowestRecPpem;

    internal FontHeaderTable(FontReader streamContainer)
    {
        version = streamContainer.ReadUInt32();

        // this data structure only exists in version 1.0
        if (version != 65536)
        {
            // An unsupported version throws right after the first four bytes, so no other field of
            // this table is consumed.
            throw new NotSupportedException(StringTable.DecodeString(2109716331));
        }

        fontRevisionHigh = streamContainer.ReadInt16();
        fontRevisionLow = streamContainer.ReadInt16();
        checksumAdjustment = streamContainer.ReadInt16();
        magicNumber = streamContainer.ReadUInt16();
        flags = streamContainer.ReadInt16();
        unitsPerEm = streamContainer.ReadInt16();
        // The created and modified values are each split into high and low 16-bit halves, with the
        // high half first in both read and write.
        createdHigh = streamContainer.ReadInt16();
        createdLow = streamContainer.ReadInt16();
        modifiedHigh = streamContainer.ReadInt16();
        modifiedLow = streamContainer.ReadInt16();
        xMin = streamContainer.ReadInt16();
        yMin = streamContainer.ReadInt16();
        xMax = streamContainer.ReadInt16();
        yMax = streamContainer.ReadInt16();
        macStyle = streamContainer.ReadInt16();
        lowestRecPpem = streamContainer.ReadUInt16();
    }

    /// <summary>
    /// Writing the fields in read order is what keeps the output layout matching the input.
    /// Reordering these calls changes the table bytes.
    /// </summary>
    internal override void WriteContent(BigEndianWriter2 dataStream)
    {
        dataStream.Write(version);
        dataStream.WriteInt16(fontRevisionHigh);
        dataStream.WriteInt16(fontRevisionLow);
        dataStream.WriteInt16(checksumAdjustment);
        dataStream.WriteInt16(magicNumber);
        dataStream.WriteInt16(flags);
        dataStream.WriteInt16(unitsPerEm);
        dataStream.WriteInt16(createdHigh);
        dataStream.WriteInt16(createdLow);
        dataStream.WriteInt16(modifiedHigh);
        dataStream.WriteInt16(modifiedLow);
        dataStream.WriteInt16(xMin);
        dataStream.WriteInt16(yMin);
        dataStream.WriteInt16(xMax);
        dataStream.WriteInt16(yMax);
        dataStream.WriteInt16(macStyle);
        dataStream.WriteInt16(lowestRecPpem);
    }
}
