/*
 * Recognizes and parses a big-endian block that opens with a fixed signature and type value. Probe
 * reads 8 bytes and accepts only that exact pair. Open skips those 8 bytes and reads a 4-byte
 * value. It then reads the node fields in a fixed order: a checked 4-byte tag, a channel count, a
 * Pascal-string identifier, an 80-byte block, merge mode and bit depth checked against fixed
 * values, and the entries. Finally it pads the stream to a 4-byte boundary measured from after the
 * 4-byte value.
 */
using System;
using System.Text;
using ZenviNor;

[StringValue]
internal sealed class EntityReader4 : IStreamProbe
{
    public bool Probe(StreamContainer stream, int length)
    {
        int type;
        bool result = false;
        byte[] buffer = new byte[0x08];
        // A short read leaves the result false.
        if (stream.Read(buffer) == 8)
        {
            int signature = BigEndianConverter.ReadInt32BigEndian(buffer, 0);
            type = BigEndianConverter.ReadInt32BigEndian(buffer, 4);
            if (signature == 0x3842494D)
            {
                // The type counts only when the signature also matches.
                result = 0x506C4C64 == type;
            }
            else
                result = false;
        }

        return result;
    }

    public ChunkDescriptor Open(StreamContainer stream, int length)
    {
        // The 8 skipped bytes match the signature and type pair that Probe examines.
        stream.Seek(0x08, SeekOrigin.Current);
        byte[] buffer = PsdStreamHelper.ReadExactBytes(stream, 4);
        BigEndianConverter.ReadUInt32BigEndian(buffer, 0);
        // Alignment at the end is measured from this position, not from the start of the block.
        long start = stream.Position;
        CadBlockNode node = new CadBlockNode();
        int index;
        buffer = PsdStreamHelper.ReadExactBytes(stream, 8);
        ImageOptionsBase3.RequireEqual(PsdStreamHelper.DecodeBytes(buffer, 0, 4), ResourceStrings2.GetString(-923787418), ResourceStrings2.GetString(-923785259));
        node.SetChannelCount(BigEndianConverter.ReadInt32BigEndian(buffer, 4));
        ImageOptionsBase3.RequireEqual((object)node.GetKind(), 0x00000003, ResourceStrings2.GetString(-923785341));
        var identifier = PsdStreamHelper.ReadPascalStringRaw(stream);
        // The Guid constructor throws if the identifier is not a valid GUID.
        node.SetIdentifier(new System.Guid(identifier));
        // 80 bytes hold four ints at offsets 0 to 12 and eight doubles at 16 to 72.
        buffer = PsdStreamHelper.ReadExactBytes(stream, 80);
        node.SetOrder(BigEndianConverter.ReadInt32BigEndian(buffer, 0));
        node.SetWidth(BigEndianConverter.ReadInt32BigEndian(buffer, 4));
        node.SetHeight(BigEndianConverter.ReadInt32BigEndian(buffer, 8));
        node.SetLayout((ColorKind)BigEndianConverter.ReadInt32BigEndian(buffer, 12));
        double[] transform = new double[8];
        node.SetTransform(transform);
        for (index = 0; index < 8; index++)
        {
            transform[index] = BigEndianConverter.ReadDoubleBigEndian(buffer, 16 + index * 8);
        }

        buffer = PsdStreamHelper.ReadExactBytes(stream, 0x08);
        node.SetMergeMode(BigEndianConverter.ReadInt32BigEndian(buffer, 0));
        ImageOptionsBase3.RequireEqual((object)node.GetMergeMode(), 0x00000000, ResourceStrings2.GetString(-923785354));
        node.SetBitDepth(BigEndianConverter.ReadInt32BigEndian(buffer, 4));
        ImageOptionsBase3.RequireEqual((object)node.GetBitDepth(), 0x00000010, ResourceStrings2.GetString(-923785426));
        {
            string label;
            CadName displayName;
            node.SetItems(EntryReaderBase2.ReadEntries(stream, out label, out displayName));
            node.SetLabel(label);
            node.SetDisplayName(displayName);
        }

        // For example, if 37 bytes have been consumed since the start, 37 % 4 is 1, so the stream
        // skips 3 more bytes.
        if ((stream.Position - start) % 0x00000004 != 0)
        {
            stream.Seek(0x00000004 - (stream.Position - start) % 0x00000004, SeekOrigin.Current);
        }

        return node;
    }
}
