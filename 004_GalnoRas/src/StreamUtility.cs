using System;
using System.IO;

/// <summary>
/// Stream helper class.
/// </summary>
internal sealed class StreamUtility
{
    /// <summary>
    /// Chunk size for every read loop below.
    /// </summary>
    private const int bufferSize = 512;

    #region Read stream

    /// <summary>
    /// Reads all data from specified stream.
    /// </summary>
    /// <param name="inputStream">Input stream.</param>
    public static void Drain(Stream inputStream)
    {
        // Blocks until Read returns 0 and discards everything read.
        byte[] buffer = new byte[bufferSize];
        while (inputStream.Read(buffer, 0, buffer.Length) > 0) ;
    }

    /// <summary>
    /// Reads all data from specified stream.
    /// </summary>
    /// <param name="inputStream">Input stream.</param>
    /// <returns>Data.</returns>
    public static byte[] ToByteArray(Stream inputStream)
    {
        // Copies from the current position to the end of the stream.
        MemoryStream outputStream = new MemoryStream();
        CopyStream(inputStream, outputStream);
        return outputStream.ToArray();
    }

    /// <summary>
    /// Reads the specified number of bytes from specified stream.
    /// </summary>
    /// <param name="inputStream">Input stream.</param>
    /// <param name="length">Length in bytes.</param>
    /// <returns>Data.</returns>
    public static byte[] ReadLimited(Stream inputStream, int length)
    {
        // Throws DataOverflowException when the stream holds more than length bytes.
        MemoryStream outputStream = new MemoryStream();
        CopyWithLimit(inputStream, length, outputStream);
        return outputStream.ToArray();
    }

    /// <summary>
    /// Reads the data from specified stream into the specified buffer
    /// </summary>
    /// <param name="inputStream">Input stream.</param>
    /// <param name="buffer">Buffer.</param>
    public static int ReadFully(Stream inputStream, byte[] buffer)
    {
        return ReadBlock(inputStream, buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Reads the data from specified stream into the specified buffer.
    /// </summary>
    /// <param name="inputStream">Input stream.</param>
    /// <param name="buffer">Buffer.</param>
    /// <param name="index">Index.</param>
    /// <param name="count">Length in bytes.</param>
    public static int ReadBlock(Stream inputStream, byte[] buffer, int index, int count)
    {
        // Read may return fewer bytes than asked, so the loop continues until count is reached or
        // the stream ends. The result is below count only at end of stream.
        int offset = 0;
        while (offset < count)
        {
            int bytesRead = inputStream.Read(buffer, index + offset, count - offset);
            if (bytesRead < 1)
                break;
            offset += bytesRead;
        }
        return offset;
    }

    #endregion

    #region Read/Write streams

    /// <summary>
    /// Reads data from one stream and writes it to another stream.
    /// </summary>
    /// <param name="inputStream">Input stream.</param>
    /// <param name="outputStream">Output stream.</param>
    public static void CopyStream(Stream inputStream, Stream outputStream)
    {
        byte[] buffer = new byte[bufferSize];
        int bytesRead;
        // Reads from the current position and leaves both streams at their end.
        while ((bytesRead = inputStream.Read(buffer, 0, buffer.Length)) > 0)
        {
            outputStream.Write(buffer, 0, bytesRead);
        }
    }

    /// <summary>
    /// Reads the specified number of bytes from one stream and writes them to another stream.
    /// </summary>
    /// <param name="inputStream">Input stream.</param>
    /// <param name="length">Length in bytes.</param>
    /// <param name="outputStream">Output stream.</param>
    public static long CopyWithLimit(Stream inputStream, long length, Stream outputStream)
    {
        byte[] buffer = new byte[bufferSize];
        long totalRead = 0;
        int bytesRead;
        while ((bytesRead = inputStream.Read(buffer, 0, buffer.Length)) > 0)
        {
            totalRead += bytesRead;
            // Exactly length bytes passes. Chunks written before the overflow stay in
            // outputStream. With length 1000, a 1200-byte input and full 512-byte reads, the
            // second read brings the total to 1024 and throws, leaving 512 bytes written.
            if (totalRead > length)
            {
                throw new DataOverflowException("Data Overflow");
            }
            else
            {
                outputStream.Write(buffer, 0, bytesRead);
            }
        }
        return totalRead;
    }

    #endregion
}
