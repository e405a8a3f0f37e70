/*
 * Converts between a byte buffer and a list of value-pair entries. The buffer holds sections, each
 * a two-byte length prefix followed by that many bytes of packed integer pairs, and a prefix value
 * of 2 ends the sequence. ReadBody decodes every section into LongFieldGroup entries with running
 * totals per section. Process re-encodes the entries into new sections and replaces the buffer.
 */
using System;
using System.IO;

internal sealed class TiffRecordWriter2 : HandlerBase
{
    private byte[] data;

    private IndexedEntityList entries;

    public TiffRecordWriter2(byte[] value, IndexedEntityList id)
    {
        this.entries = id;
        this.data = value;
    }

    public byte[] GetData()
    {
        return this.data;
    }

    public override void ReadBody()
    {
        try
        {
            int markerOffset = ReadBigEndianInt16(0);

            int parsedLength = 2;
            // Each section starts right after its prefix; the loop ends when a prefix value of 2
            // is read.
            while (markerOffset != 2)
            {
                BitBuffer section = ByteConverter.BitVectorFromBytes(data, parsedLength, markerOffset);

                long startOffset = 0;
                long firstTotal = 0;
                // Totals restart at zero for each section. Pairs (10, 5) and (3, 2) give third
                // values 10, 13 and fourth values 5, 7.
                long secondTotal = 0;

                // Stops within 16 bits of the section end. A decode failure ends only this
                // section, through the inner catch.
                while (startOffset < section.GetBitLength() - 16L)
                {
                    try
                    {
                        LongFieldGroup group = new LongFieldGroup();
                        PackedIntegerCodec codec = new PackedIntegerCodec(section, startOffset, false);
                        group.SetFirstValue(codec.ReadValue());
                        firstTotal += group.GetFirstValue();
                        group.SetThirdValue(firstTotal);

                        codec = new PackedIntegerCodec(section, codec.GetPosition(), true);
                        group.SetSecondValue(codec.ReadValue());
                        secondTotal += group.GetSecondValue();
                        group.SetFourthValue(secondTotal);

                        entries.AddEntry(group, true);

                        startOffset = codec.GetPosition();
                    }
                    catch
                    {
                        break;
                    }
                }

                parsedLength += markerOffset;
                // Skips the section body, reads the next prefix, then steps past it. A read beyond
                // the buffer throws into the outer catch.
                markerOffset = ReadBigEndianInt16(parsedLength);

                parsedLength += 2;
            }
        }
        catch
        {
            // Entries added before the failure stay in the list, which is only marked as not
            // indexed.
            this.entries.SetIndexed(false);
        }
    }

    public override void Process(BitWriter5 stream)
    {
        MemoryStream ms = new MemoryStream();
        BitWriter5 mdw = new BitWriter5();

        foreach (LongFieldGroup item in this.entries)
        {
            var mw = new BitWriter5();
            var codec = new PackedIntegerCodec(mw, false, false);
            codec.WriteValue(item.GetFirstValue());
            codec.WriteValue(item.GetSecondValue());

            // The current chunk is flushed before the new pair once chunk bits plus pair bits plus
            // 16 reach 2032. The flushed bytes get their byte length as prefix.
            if (mdw.GetPosition() + mw.GetPosition() + 16 >= 2032)
            {
                var mdwBuffer = mdw.GetBytes();
                var buffer = ToBigEndianBytes((short)(mdwBuffer.Length));
                ms.Write(buffer, 0, buffer.Length);
                ms.Write(mdwBuffer, 0, mdwBuffer.Length);
                mdw = new BitWriter5();
            }

            mdw.AppendBits(mw.GetWrittenBits());
        }

        {
            // Writes the last chunk with its own prefix, even when it is empty.
            if (mdw.GetPosition() >= 0)
            {
                byte[] buffer = mdw.GetBytes();
                var bufferLength = ToBigEndianBytes((short)buffer.Length);
                ms.Write(bufferLength, 0, bufferLength.Length);
                ms.Write(buffer, 0, buffer.Length);
            }
        }

        {
            // This terminator of 2 is the value that ends the loop in ReadBody.
            byte[] terminator = ToBigEndianBytes((short)2);
            ms.Write(terminator, 0, terminator.Length);

            data = ms.ToArray();
        }
    }

    private int ReadBigEndianInt16(int position)
    {
        var section = new byte[2];
        Array.Copy(data, position, section, 0, 2);
        // Reversing here and in ToBigEndianBytes keeps the prefix byte order the same for reading
        // and writing.
        Array.Reverse(section);
        return ByteConverter.ReadInt16At(section, 0);
    }

    private byte[] ToBigEndianBytes(short val)
    {
        var bytes = ByteConverter.ConvertInt16ToBytes(val);
        {
            Array.Reverse(bytes);
        }
        return bytes;
    }
}
