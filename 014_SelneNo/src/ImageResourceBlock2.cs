/*
 * Serializes a list of PsdLayer entries as one big-endian block. ReadFields writes a header built
 * from GetSignature and a flag. WriteEntries then emits a 16-bit count, one record per layer, and
 * finally every layer's channel data in the same layer order. GetFlags reports the length of the
 * entries by writing them with size 1 into a scratch memory stream and reading the position, so
 * each call costs a full serialization. The size argument selects 32-bit channel lengths when it
 * is 1 and 64-bit lengths otherwise.
 */
using System;
using SelneNo;

[Configuration(FormatKind.List)]
[Label]
internal class ImageResourceBlock2 : ImageHeaderBase, IByteBuffer
{
    private PsdLayer[] entries;
    private byte[] buffer;

    [DefaultConstructor]
    public ImageResourceBlock2()
    {
    }

    public override int GetVersion()
    {
        return 0x4C723136;
    }

    [Serialized]
    public PsdLayer[] Entries
    {
        get { return entries; }
        set { entries = value; }
    }

    public override int GetFlags()
    {
        return MeasureSize(1);
    }

    public override int GetReserved()
    {
        return 5;
    }

    public override int GetSignature()
    {
        return 0x3842494D;
    }

    byte[] IByteBuffer.GetBytes()
    {
        return buffer;
    }

    void IByteBuffer.SetBytes(byte[] value)
    {
        buffer = value;
    }

    public override void ReadFields(StreamContainer target, int size)
    {
        // The flag passed to the header writer is true only when the version is a known signature
        // and size is 2.
        bool ef = ImageHeaderBase.IsKnownSignature(GetVersion()) && size == 2;
        WriteHeaderWithFlag(target, GetSignature(), ef);
        WriteEntries(target, size);
    }

    internal int MeasureSize(int size)
    {
        // Returns how far a fresh memory stream advanced. With size 1, each channel adds 6 bytes
        // to its layer record: a 2-byte id and a 4-byte length.
        using (var ms = new StreamContainer(new System.IO.MemoryStream(), true))
        {
            WriteEntries(ms, size);
            return (int)ms.Position;
        }
    }

    private void WriteEntries(StreamContainer target, int size)
    {
        var olec = Entries;
        // Entries must be set before writing. The count is cast to short, so more than 32767
        // layers wrap to a negative count, and the loops below then write nothing.
        short count = (short)olec.Length;

        target.Write(BigEndianConverter.GetBytesBigEndianInt16(count));

        for (int i = 0; i < count; ++i)
        {
            WriteEntry(target, size, olec[i]);
        }

        // All channel data follows the full set of layer records, so every record comes before any
        // channel data.
        for (int i = 0; i < count; ++i)
        {
            PsdLayer rc = olec[i];
            var pairs = rc.GetChannels();

            int length = pairs.Length;
            for (int j = 0; j < length; ++j)
            {
                pairs[j].WriteData(target);
            }
        }
    }

    private void WriteEntry(StreamContainer target, int size, PsdLayer rc)
    {
        // Writes the bounds top, left, bottom, right, each as a big-endian 32-bit integer.
        target.Write(BigEndianConverter.GetBytesBigEndianInt32(rc.GetTop()));
        target.Write(BigEndianConverter.GetBytesBigEndianInt32(rc.GetLeft()));
        target.Write(BigEndianConverter.GetBytesBigEndianInt32(rc.GetBottom()));
        target.Write(BigEndianConverter.GetBytesBigEndianInt32(rc.GetRight()));

        int length;
        {
            length = rc.GetChannels().Length;
        }

        target.Write(BigEndianConverter.GetBytesBigEndianUInt16((UInt16)length));

        // Writes each channel as a 16-bit id followed by its length. The length takes 4 bytes,
        // cast to Int32, when size is 1, and 8 bytes otherwise.
        for (int i = 0; i < length; ++i)
        {
            target.Write(BigEndianConverter.GetBytesBigEndianInt16(rc.GetChannels()[i].GetId()));
            var value = rc.GetChannels()[i].GetLength();
            var propValue =
                size == 1 ? BigEndianConverter.GetBytesBigEndianInt32((Int32)value) : BigEndianConverter.GetBytesBigEndianInt64(value);
            target.Write(propValue);
        }

        target.WriteByte((byte)'8');
        target.WriteByte((byte)'B');
        target.WriteByte((byte)'I');
        target.WriteByte((byte)'M');

        // Writes the compression method as 32 bits, followed by four single bytes: depth flags,
        // clipping flag, color mode and a zero.
        target.Write(BigEndianConverter.GetBytesBigEndianInt32((int)rc.GetCompressionMethod()));
        target.WriteByte((byte)rc.GetChannelDepthFlags());
        target.WriteByte((byte)rc.GetClippingFlag());
        target.WriteByte((byte)rc.GetColorMode());
        target.WriteByte((byte)0); // Reserved

        // Reserves four bytes for the length of everything after them. The value is patched in at
        // the end of the record.
        var unknownRef = target.Position;
        target.Write(new byte[4]);

        // A missing mask section is written as a 32-bit zero length, and so is a missing
        // blending-range section.
        if (rc.GetLayerMask() != null)
        {
            rc.GetLayerMask().Write(target);
        }
        else
        {
            target.Write(BigEndianConverter.GetBytesBigEndianInt32(0));
        }

        if (rc.GetBlendingRanges() != null)
        {
            rc.GetBlendingRanges().Save(target);
        }
        else
        {
            target.Write(BigEndianConverter.GetBytesBigEndianInt32(0));
        }

        var spanLength = PsdStrings.WritePascalString(target, rc.GetName());
        // Pads from the byte count that WritePascalString returns. For example, 6 bytes written
        // gives 2 zero bytes, and 8 gives none.
        if ((spanLength % 4) != 0)
        {
            // align to 4byte boundary.
            target.Write(new byte[4 - (spanLength % 4)]);
        }

        if (rc.GetResources() != null)
        {
            foreach (ImageHeaderBase chunk in rc.GetResources())
            {
                chunk.ReadFields(target, size);
                // Pads using each chunk's GetFlags value as its written size, so a chunk reporting
                // 9 gets 3 zero bytes.
                int fix = chunk.GetFlags() % 4;
                if (fix != 0)
                {
                    // align to 4byte boundary.
                    target.Write(new byte[4 - fix]);
                }
            }
        }

        {
            var end = target.Position;
            target.Seek(unknownRef, SeekOrigin.Begin);
            {
                // The patched length leaves out the four placeholder bytes. For example, a
                // placeholder at 100 and an end at 160 give 56.
                var size1 = (int)(end - unknownRef) - 4;
                target.Write(BigEndianConverter.GetBytesBigEndianInt32(size1));
                // Moves back to the end so that later writes append after this record.
                target.Seek(end, SeekOrigin.Begin);
            }
        }
    }
}
