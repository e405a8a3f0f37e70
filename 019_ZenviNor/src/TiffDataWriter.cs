/// <summary>
/// Serializes int, uint, short, ushort, float and double arrays into a caller-supplied byte buffer
/// in big-endian order, putting element i at i times its byte width (4, 4, 2, 2, 4 and 8). For
/// example, the int 258 at index 1 fills bytes 4 to 7 as 00 00 01 02. The buffer must hold at least
/// data.Length times that width, and an empty array writes nothing.
/// </summary>
internal sealed class TiffDataWriter : ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamWriter
{
    protected override void ProcessWriteDataLong(int[] data, byte[] buffer)
    {
        for (int i = 0; i < data.Length; i++)
            BigEndianConverter.WriteInt32BigEndian(data[i], buffer, i * 4);
    }

    protected override void ProcessWriteDataULong(uint[] data, byte[] buffer)
    {
        for (int i = 0; i < data.Length; i++)
            BigEndianConverter.WriteUInt32BigEndian(data[i], buffer, i * 4);
    }

    protected override void ProcessWriteDataShort(short[] data, byte[] buffer)
    {
        for (int i = 0; i < data.Length; i++)
            BigEndianConverter.WriteInt16BigEndian(data[i], buffer, i * 2);
    }

    protected override void ProcessWriteDataUShort(ushort[] data, byte[] buffer)
    {
        for (int i = 0; i < data.Length; i++)
            BigEndianConverter.WriteUInt16BigEndian(data[i], buffer, i * 2);
    }

    protected override void ProcessWriteDataFloat(float[] data, byte[] buffer)
    {
        for (int i = 0; i < data.Length; i++)
            BigEndianConverter.WriteSingleBigEndian(data[i], buffer, i * 4);
    }

    protected override void ProcessWriteDataDouble(double[] data, byte[] buffer)
    {
        for (int i = 0; i < data.Length; i++)
            BigEndianConverter.WriteDoubleBigEndian(data[i], buffer, i * 8);
    }
}
