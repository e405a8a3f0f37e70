/*
 * Converts between a stream container and a byte array through GIF sub-block helpers. Encode reads
 * sub-blocks from the container into one array, and Decode writes an array back to a stream as
 * sub-blocks. Both reject null arguments before delegating.
 */
using System.IO;
using SelneNo;
using System;

internal sealed class ByteArrayConverter : IStreamCodec
{
    public ByteArrayConverter()
        {}

    public byte[] Encode( StreamContainer stream)
    {
            if (stream == null)
                throw new ArgumentNullException(StringTable.GetString(1522699222));
            return GifStreamHelpers.ReadSubBlocks(stream);
    }

    public void Decode( byte[] data,  Stream stream)
    {
            if (data == null)
                throw new ArgumentNullException(StringTable.GetString(1522699227));
            if (stream == null)
                throw new ArgumentNullException(StringTable.GetString(1522699212));
            GifStreamHelpers.WriteSubBlocks(data, stream);
        }
}
