/*
 * Recognises and parses one record in a big-endian stream. Probe checks an 8-byte signature. Open
 * skips 8 bytes and a 4-byte field, then reads in order: a fixed 56-byte block, a group of name,
 * block and child segments, a 6-byte block, a second such group and a 16-byte block. It finally
 * pads to a 4-byte boundary.
 */
using System;
using System.Collections.Generic;


[StringValue]
internal sealed class LayoutRecordReader : IStreamProbe
{

    public Boolean Probe(ZenviNor.StreamContainer stream, int index)
    {

        Boolean matches = false;
        // direct check magic bytes
        byte[] header = new byte[8];

        // A short read leaves matches false. A match needs both 32-bit values to equal their
        // constants.
        if (stream.Read(header) == 8)
        {

            int signature = BigEndianConverter.ReadInt32BigEndian(header, 0);
            int type = BigEndianConverter.ReadInt32BigEndian(header, 4);

            if (signature == 943868237)
                if (1417237352 == type)
                    matches = true;
        }

        return matches;
    }
    public ChunkDescriptor Open(ZenviNor.StreamContainer stream, int index)
    {
        stream.Seek(8, ZenviNor.SeekOrigin.Current);
        byte[] buffer = PsdStreamHelper.ReadExactBytes(stream, 4);
        BigEndianConverter.ReadUInt32BigEndian(buffer, 0);
        int i;
        long start;
        CadBlockRecord record = new CadBlockRecord(new CadName(0), new CadName(0));

        start = stream.Position;
        // The 56 bytes hold a 16-bit code at offset 0, six doubles at 2 through 49, a 16-bit type
        // code at 50 and 32-bit flags at 52.
        buffer = PsdStreamHelper.ReadExactBytes(stream, 56);
        record.SetLeadingCode(BigEndianConverter.ReadInt16BigEndian(buffer, 0));
        double[] transform = new double[6];
        for (i = 0; i < 6; i++)
        {
            transform[i] = BigEndianConverter.ReadDoubleBigEndian(buffer, 2 + i * 8);
        }
        record.SetTransform(transform);
        record.SetTypeCode(BigEndianConverter.ReadInt16BigEndian(buffer, 50));
        record.SetFlags(BigEndianConverter.ReadInt32BigEndian(buffer, 52));
        String name;
        CadName block;
        // The first group fills trailing children, first name and leading block. The second group,
        // read after the 6-byte block, fills leading children, label and trailing block.
        record.SetTrailingChildren(ReadChildren(stream, out name, out block));
        record.SetFirstName(name);
        record.SetLeadingBlock(block);
        buffer = PsdStreamHelper.ReadExactBytes(stream, 6);
        record.SetTrailingCode(BigEndianConverter.ReadInt16BigEndian(buffer, 0));
        record.SetAttributes(BigEndianConverter.ReadInt32BigEndian(buffer, 2));
        record.SetLeadingChildren(ReadChildren(stream, out name, out block));
        record.SetLabel(name);
        record.SetTrailingBlock(block);
        // The four 32-bit values are assigned in reverse: offset 0 goes to the fourth index and
        // offset 12 to the first.
        buffer = PsdStreamHelper.ReadExactBytes(stream, 16); record.SetFourthIndex(BigEndianConverter.ReadInt32BigEndian(buffer, 0));
        record.SetThirdIndex(BigEndianConverter.ReadInt32BigEndian(buffer, 4)); record.SetSecondIndex(BigEndianConverter.ReadInt32BigEndian(buffer, 8));
        record.SetFirstIndex(BigEndianConverter.ReadInt32BigEndian(buffer, 12));
        // Alignment counts from the position after the 4-byte field. For example, 149 bytes read
        // leaves 149 % 4 = 1, so 3 more bytes are skipped to reach 152.
        if ((stream.Position - start) % 4 != 0)
        {
            stream.Seek(4 - (stream.Position - start) % 4, ZenviNor.SeekOrigin.Current);
        }
        return record;
    }
    private static ContainerSegment[] ReadChildren(ZenviNor.StreamContainer stream, out String name, out CadName block)
    {

        name = PsdStreamHelper.ReadSwappedUnicodeStream(stream); int i;
        ContainerSegment child; int count;
        block = new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(stream));
        byte[] buffer = PsdStreamHelper.ReadExactBytes(stream, 4);
        List<ContainerSegment> children = new List<ContainerSegment>();
        {
            // A count of zero or less gives an empty array.
            count = BigEndianConverter.ReadInt32BigEndian(buffer, 0);
            for (i = 0; i < count; i++)
            {
                // Each child is first tried as an image through the registry. When that returns
                // null, the child is read as a length-prefixed name and a 32-bit value, wrapped in
                // an IntegerPayloadRecord.
                child = ImageHandlerRegistry4.LoadImage(stream.Stream);
                if (child == null)
                {
                    CadName childName = new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(stream));
                    buffer = PsdStreamHelper.ReadExactBytes(stream, 4);

                    Int32 value = BigEndianConverter.ReadInt32BigEndian(buffer, 0);
                    EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923675293)).GetString(buffer);
                    child = new IntegerPayloadRecord(childName, value);
                }
                children.Add(child);
            }
        }
        return children.ToArray();
    }

}
