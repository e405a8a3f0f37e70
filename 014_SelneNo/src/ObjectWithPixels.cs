/*
 * A block type that keeps its raw pixel bytes. ReadBody fills pixelData from the data region, and
 * GetPixelData calls Load before returning that field. When the block is stream-backed,
 * ReadDecompressedData re-serialises pixelData instead of deferring to the base class.
 */
using System.IO;

internal sealed class ObjectWithPixels : DataBlock4
{
    public static string GetFormatName()
    {
        return StringTable.GetString(1523050942);
    }

    public byte[] GetPixelData()
    {
        Load();
        return pixelData;
    }

    internal ObjectWithPixels(FontFile reader, TrueTypeFont dataStreamSource)
        : base(reader, dataStreamSource)
    {
    }

    internal ObjectWithPixels(LayoutContext mdat, uint decoderIndex, uint offset, uint length)
        : base(mdat, decoderIndex, offset, length)
    {
    }

    internal override void ReadFields(BigEndianReader5 targetWriter)
    {
        base.ReadFields(targetWriter);
    }

    internal override void ReadBody(BigEndianReader5 writer)
    {
        base.ReadBody(writer);
        writer.Seek(GetDataStart());
        // The base body is read first. Reading then restarts at GetDataStart and takes
        // GetDataLength bytes, cast from uint to int for ReadBytes.
        pixelData = writer.ReadBytes((int)GetDataLength());
    }

    internal override void ReadDecompressedData(out byte[] data, out uint fileOffset, out uint fileLength)
    {
        if (IsStreamBacked())
        {
            using (MemoryStream memoryStream = new global::System.IO.MemoryStream())
            {
                using (ByteSink sink = new ByteSink(memoryStream, true))
                {
                    // A null pixelData writes nothing, and PadAndFinish still produces the output
                    // from the empty stream.
                    if (pixelData != null)
                    {
                        sink.WriteBytes(pixelData);
                    }

                    PadAndFinish(sink, memoryStream, out data, out fileOffset, out fileLength);
                    return;
                }
            }
        }

        base.ReadDecompressedData(out data, out fileOffset, out fileLength);
    }

    internal byte[] pixelData;
}
