/// <summary>
/// Recognizes a stream by an eight-byte signature and reads the header block after it into a
/// SerializedRecord. Probe reads the first eight bytes as two big-endian integers and compares them
/// with two constants. Open seeks past those eight bytes, reads a big-endian block length, then
/// reads that many bytes and decodes fields from them.
/// </summary>
[StringValue]
internal sealed class PsdImageLoader4 : IStreamProbe
{
    public bool Probe(ZenviNor.StreamContainer a, int b)
    {
        bool result = false;
        byte[] array = new byte[8];
        if (a.Read(array) == 8)
        {
            int num2 = BigEndianConverter.ReadInt32BigEndian(array, 0);
            int num3 = BigEndianConverter.ReadInt32BigEndian(array, 4);
            // Both integers must match; a stream shorter than eight bytes is reported as not
            // matching.
            result = num2 == 943868237 && 1819501428 == num3;
        }
        return result;
    }
    public ChunkDescriptor Open(ZenviNor.StreamContainer a, int b)
    {
        a.Seek(8L, ZenviNor.SeekOrigin.Begin);
        byte[] array = PsdStreamHelper.ReadExactBytes(a, 4L);
        int num = BigEndianConverter.ReadInt32BigEndian(array, 0);
        // The length must be at least 4 to hold the color mode, and it cannot exceed the bytes
        // left in the stream.
        if (num < 4 || num > a.Length - a.Position)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException("Invalid header block length.");
        }
        array = PsdStreamHelper.ReadExactBytes(a, num);
        SerializedRecord record = new SerializedRecord();
        int num2 = BigEndianConverter.ReadInt32BigEndian(array, 0);
        record.SetSource((PsdColorMode)num2);
        // Later fields depend on the block length. Twelve bytes add a check value and a payload,
        // and sixteen bytes add the resolution mode; a length of 8 sets only the source.
        if (num >= 12)
        {
            if (BigEndianConverter.ReadInt32BigEndian(array, 4) != 943868237)
            {
                throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923785800));
            }
            ArgbColor4 version = (ArgbColor4)BigEndianConverter.ReadUInt32BigEndian(array, 8);
            record.SetPayload(version);
            if (num >= 16)
            {
                int num3 = BigEndianConverter.ReadInt32BigEndian(array, 12);
                record.SetMode((PsdResolution)num3);
            }
        }
        return record;
    }
}
