/*
 * Helpers for copying, rewinding, reading and sampling streams. Most of them rewind the streams
 * they touch, and ResetPosition does nothing for null or non-seekable streams.
 */
using System.IO;
using System.Text;

internal static class StreamUtils
{
    /// <summary>
    /// Uses a buffer of at most 32 KB, so a 5000-byte source gets a 5000-byte buffer and an empty
    /// source copies nothing. The source must support Length; both streams end at position 0.
    /// </summary>
    internal static void CopyStream(Stream source, Stream destination)
    {
        int bufferSize = (int) source.Length < 32768 ? (int) source.Length : 32768;
        byte[] buffer = new byte[bufferSize];
        StreamUtils.ResetPosition(source);
        int read;
        do
        {
            read = source.Read(buffer, 0, bufferSize);
            if (read > 0)
                destination.Write(buffer, 0, read);
        }
        while (read > 0);
        StreamUtils.ResetPosition(source);
        StreamUtils.ResetPosition(destination);
    }

    internal static void WriteBytes(byte[] data, Stream destination)
    {
        destination.Write(data, 0, data.Length);
        StreamUtils.ResetPosition(destination);
    }

    internal static bool CanReadAndSeek(Stream stream)
    {
        return stream != null && stream.CanRead && stream.CanSeek;
    }

    /// <summary>
    /// Format detection reads through a ReadOnlyStream wrapper; the original stream is rewound
    /// afterwards.
    /// </summary>
    internal static FileFormat LoadDocument(Stream stream, string fileName)
    {
        ReadOnlyStream readOnlyStream = new ReadOnlyStream(stream);
        ImageFormatDetector detector = new ImageFormatDetector();
        FileFormat format = detector.DetectFormat(readOnlyStream, fileName);
        StreamUtils.ResetPosition(stream);
        return format;
    }

    /// <summary>
    /// The file is closed on return; the caller owns the returned MemoryStream, which starts at
    /// position 0.
    /// </summary>
    internal static Stream ReadFileToMemory(string path)
    {
        Stream stream = (Stream) new MemoryStream();
        using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
        {
            StreamUtils.CopyStream((Stream) fileStream, stream);
            StreamUtils.ResetPosition(stream);
        }
        return stream;
    }

    internal static void ResetPosition(Stream stream)
    {
        if (stream == null || !stream.CanSeek)
            return;
        stream.Seek(0L, SeekOrigin.Begin);
    }

    /// <summary>
    /// Reads from the current position to the end in 16 KB chunks and does not rewind before or
    /// after.
    /// </summary>
    internal static byte[] ReadAllBytes(Stream stream)
    {
        byte[] buffer = new byte[16384];
        using (MemoryStream memoryStream = new MemoryStream())
        {
            int count;
            while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                memoryStream.Write(buffer, 0, count);
            return memoryStream.ToArray();
        }
    }

    /// <summary>
    /// Describes the stream by its length plus up to 10 bytes from each end decoded as UTF-16, at
    /// most 5 characters each. Any exception yields an error description with its message, and a
    /// null stream keeps the initial text.
    /// </summary>
    internal static string DescribeStream(Stream stream)
    {
        string description = StringDecryptor.GetString(-2029201600);
        try
        {
            if (stream != null)
            {
                long length = stream.Length;
                int sampleLength = (int) (stream.Length >= 10L ? 10L : stream.Length);
                byte[] sample = new byte[sampleLength];
                StreamUtils.ResetPosition(stream);
                stream.Read(sample, 0, sampleLength);
                string head = Encoding.Unicode.GetString(sample);
                // In a stream shorter than 10 bytes, the tail sample starts at 0 and repeats the
                // head.
                stream.Seek((long) -sampleLength, SeekOrigin.End);
                stream.Read(sample, 0, sampleLength);
                string tail = Encoding.Unicode.GetString(sample);
                StreamUtils.ResetPosition(stream);
                description = string.Format(StringDecryptor.GetString(-2029201554), (object) length, (object) head, (object) tail);
            }
        }
        catch (System.Exception ex)
        {
            description = string.Format(StringDecryptor.GetString(-2029203279), (object) ex.Message);
        }
        return description;
    }
}
