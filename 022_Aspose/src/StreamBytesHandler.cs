using System;
using System.IO;
using Aspose.PSD;

/// <summary>
/// Reads and writes the bytes of an image stream.
/// </summary>
internal sealed class StreamBytesHandler : IStreamSerializer
{
    public StreamBytesHandler()
    {
    }

    /// <summary>
    /// Extracts the bytes from the specified stream container.
    /// </summary>
    /// <param name="container">The source stream container.</param>
    /// <returns>The extracted bytes.</returns>
    public byte[] ExtractBytes(StreamContainer container)
    {
        if (container == null)
        {
            // The container must not be null; the bytes are read as blocks.
            throw new ArgumentNullException(StringTable.DecodeString(2109624638));
        }

        return GifBlockIO.ReadBlocks(container);
    }

    /// <summary>
    /// Writes the specified data to stream.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="stream">The stream to write to.</param>
    public void WriteBytes(byte[] data, Stream stream)
    {
        if (data == null)
        {
            // Both the data and the stream must not be null before the blocks are written.
            throw new ArgumentNullException(StringTable.DecodeString(2109624613));
        }

        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109624656));
        }

        GifBlockIO.WriteBlocks(data, stream);
    }
}
