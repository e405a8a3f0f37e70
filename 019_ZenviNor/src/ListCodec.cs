/*
 * Reads and writes a SampleBuffer as an Int32 count followed by that many floats, through
 * BinaryHelpers.
 */
using System.IO;

internal static class ListCodec
{
    public static SampleBuffer ReadList(BinaryReader bufferReader)
    {
        SampleBuffer buffer = new SampleBuffer();
        int num = bufferReader.ReadInt32();
        if (num < 0)
        {
            throw new InvalidDataException();
        }

        Stream stream = bufferReader.BaseStream;
        // On a seekable stream, a count that needs more bytes than remain fails before any
        // reading; the long cast keeps count * 4 from overflowing.
        if (stream.CanSeek && (long)num * sizeof(float) > stream.Length - stream.Position)
        {
            throw new EndOfStreamException();
        }

        buffer.SetSamples(BinaryHelpers.ReadSingleArray(num, bufferReader));
        return buffer;
    }

    public static void WriteList(SampleBuffer obj, BinaryWriter bufferWriter)
    {
        bufferWriter.Write(obj.GetSamples().Length);
        BinaryHelpers.WriteSingleArray(obj.GetSamples(), bufferWriter);
    }
}
