/*
 * Writes one block to a stream as a big-endian header followed by the payload that a subclass
 * supplies through GetPayload. The short header is a 32-bit length and the GetSignature value. A
 * long block instead gets a 32-bit value of 1, the signature and then a 64-bit length. When
 * restore is true, the short form is written with a zero length, whatever the payload size.
 */
using System.IO;

internal abstract class BlockStreamWriter
{
    protected abstract int GetSignature();

    protected abstract void __ndbea5825583171bc15137ed1(int newOffset);

    protected abstract byte[] GetPayload();

    public void WriteBlock(Stream stream, bool restore)
    {
        byte[] data = GetPayload();

        // The checked length is the payload size plus LoaderConstants2.bolx, and the short header
        // is used only while that sum stays within bolz + 1.
        long minOffsetValue = LoaderConstants2.bolz + 1;
        long length = data.Length + LoaderConstants2.bolx;

        if (length <= minOffsetValue)
        {
            var offset = restore ? 0 : (uint)length;
            using (var writer = new StreamDataWriter(EndianBitConverter2.GetBigEndianConverter(), stream, false))
            {
                writer.Write((uint)offset);
                writer.Write(GetSignature());
            }
        }
        else
        {
            long offset64 = restore ? 0u : (uint)length;
            using (var writer = new StreamDataWriter(EndianBitConverter2.GetBigEndianConverter(), stream, false))
            {
                if (restore)
                {
                    // write default LONG (4 bytes) value 
                    writer.Write((uint)offset64);

                    writer.Write(GetSignature());
                }
                else
                {
                    writer.Write(1u);
                    writer.Write(GetSignature());

                    // write LONG8 (8 bytes) value
                    writer.Write(offset64);
                }
            }
        }

        stream.Write(data, 0, data.Length);
    }
}
