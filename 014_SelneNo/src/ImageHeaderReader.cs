/*
 * Probes and parses a big-endian block. IsValidHeader reads 8 bytes and compares two integers with
 * fixed values. ReadHeader instead skips 8 bytes from the current position, so it expects to start
 * where those header bytes begin. It then reads a 4-byte length that it discards and a
 * version-checked snapshot made of an identifier, page and layout integers, eight doubles and
 * descriptor entries. Finally it pads the stream to a 4-byte boundary measured from just after
 * that length.
 */
using System;
using SelneNo;

[Tag]
internal sealed class ImageHeaderReader : IStreamProbe
{
    public bool IsValidHeader(StreamContainer stream, int code)
    {
        bool result = false;
        var headerBytes = new byte[8];
        // A short read of fewer than 8 bytes leaves the result false.
        if (stream.Read(headerBytes) == 8)
        {
            int h1 = ByteOrderConverter.ReadInt32BigEndian(headerBytes, 0);
            int h2 = ByteOrderConverter.ReadInt32BigEndian(headerBytes, 4);
            if (h1 == 943868237)
            {
                result = 1349274724 == h2;
            }
            else
            {
                result = false;
            }
        }

        return result;
    }

    public ResourceBase ReadHeader(StreamContainer stream, int code)
    {
        stream.Seek(8L, SeekOrigin.Current);
        byte[] buffer = PsdIoHelpers.ReadBytes(stream, 4L);
        // The value is read and discarded. Parsing relies on the field layout, not on this length.
        ByteOrderConverter.ReadUInt32BigEndian(buffer, 0);

        // Taken after the length field, so the final alignment is measured from here.
        long blockStart = stream.Position;
        var snapshot = new ModelSnapshot();

        buffer = PsdIoHelpers.ReadBytes(stream, 8L);
        WarpDescriptorBase.ThrowIfNotEqual(PsdIoHelpers.DecodeString(buffer, 0, 4), StringDecoder.DecodeString(312887793), StringDecoder.DecodeString(312893888));
        snapshot.SetVersion(ByteOrderConverter.ReadInt32BigEndian(buffer, 4));
        // Each ThrowIfNotEqual stops parsing on an unexpected signature or version: format 3, warp
        // 0, descriptor 16.
        WarpDescriptorBase.ThrowIfNotEqual(snapshot.GetFormatVersion(), 3, StringDecoder.DecodeString(312893838));

        string id = PsdIoHelpers.ReadPascalString(stream);
        // The Guid constructor throws FormatException when the Pascal string is not in a GUID
        // format.
        snapshot.SetDocumentId(new Guid(id));

        // 80 bytes hold four 32-bit integers (16 bytes) followed by eight 64-bit doubles (64
        // bytes), starting at offset 16.
        buffer = PsdIoHelpers.ReadBytes(stream, 80L);
        snapshot.SetPageIndex(ByteOrderConverter.ReadInt32BigEndian(buffer, 0));
        snapshot.SetPageCount(ByteOrderConverter.ReadInt32BigEndian(buffer, 4));
        snapshot.SetRowCount(ByteOrderConverter.ReadInt32BigEndian(buffer, 8));
        snapshot.SetLayout((ItemType)ByteOrderConverter.ReadInt32BigEndian(buffer, 12));

        var weights = new double[8];
        snapshot.SetWeights(weights);
        for (int i = 0; i < 8; i++)
        {
            weights[i] = ByteOrderConverter.ReadDoubleBigEndian(buffer, 16 + i * 8);
        }

        buffer = PsdIoHelpers.ReadBytes(stream, 8L);
        snapshot.SetWarpVersion(ByteOrderConverter.ReadInt32BigEndian(buffer, 0));
        WarpDescriptorBase.ThrowIfNotEqual(snapshot.GetWarpVersion(), 0, StringDecoder.DecodeString(312893859));
        snapshot.SetWarpDescriptorVersion(ByteOrderConverter.ReadInt32BigEndian(buffer, 4));
        WarpDescriptorBase.ThrowIfNotEqual(snapshot.GetWarpDescriptorVersion(), 16, StringDecoder.DecodeString(312893803));

        string className;
        ClassIdentifier classId;
        snapshot.SetChannels(RecordReaderBase.ReadEntries(stream, out className, out classId));
        snapshot.SetWarpClassName(className);
        snapshot.SetWarpClassId(classId);

        // For example, if 137 bytes have been consumed since blockStart, 137 % 4 = 1, so 3 bytes
        // are skipped to reach 140.
        if ((stream.Position - blockStart) % 4L != 0L)
        {
            stream.Seek(4L - (stream.Position - blockStart) % 4L, SeekOrigin.Current);
        }

        return snapshot;
    }
}
