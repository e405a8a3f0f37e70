using System.IO;

using System;

/// <summary>
/// ICO file item. Only the first 8 header bytes are read, to get the signature, the first image
/// size and the frame count.
/// </summary>
internal sealed class IconFile : ContentItem
{
    private readonly ushort frameCount;

    /// <summary>
    /// Creates an ICO file from a base64 encoded string.
    /// </summary>
    /// <param name="fileName">Name of the ICO file.</param>
    /// <param name="base64">Base64 encoded ICO file string.</param>
    public IconFile(string fileName, string base64) : base(true)
    {
        // File name is not set.
        if (TextFlow.IsNullOrWhiteSpace(fileName))
            throw new ArgumentException(StringTable.Lookup(678653847), StringTable.Lookup(678650072));

        // Base64 string is not set.
        if (TextFlow.IsNullOrWhiteSpace(base64))
            throw new ArgumentException(string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678650069)), StringTable.Lookup(678649868));

        // The decoded bytes go into a stream this item creates, and base(true) makes the item
        // dispose it.
        stream = new MemoryStream();

        DataUriHelper.WriteBase64(base64, stream, true);

        ByteBuffer br = new ByteBuffer(stream, 8);
        byte[] buffer = br.CopyPrefix(8);

        if (!HasSignature(buffer))
        {
            // Disposed here because this constructor created the stream.
            stream.Dispose();
            throw new ImageException(StringTable.Lookup(678649881));
        }
        else
        {
            document = ReadDimensions(buffer);
            frameCount = ReadFrameCount(buffer);
            name = Path.GetFileNameWithoutExtension(fileName);
            // The original base64 text is kept alongside the decoded stream.
            cachedText = base64;

            stream.Position = 0;
            position = 0;
        }
    }

    /// <summary>
    /// Creates an ICO file from a stream.
    /// </summary>
    /// <param name="fileName">Name of the ICO file.</param>
    /// <param name="stream">ICO file stream.</param>
    public IconFile(string fileName, Stream stream, bool leaveOpen) : base(!leaveOpen)
    {
        // File name is not set.
        if (TextFlow.IsNullOrWhiteSpace(fileName))
            throw new ArgumentException(StringTable.Lookup(678653847), StringTable.Lookup(678649953));

        StreamUtilities.ValidateReadable(stream, true);

        // The caller's position is saved and restored before the signature check, so a rejected
        // stream is left where it was and is not disposed.
        position = stream.Position;

        ByteBuffer br = new ByteBuffer(stream, 8);
        byte[] buffer = br.CopyPrefix(8);

        stream.Position = position;
        if (!HasSignature(buffer))
        {
            throw new ImageException(StringTable.Lookup(678649881));
        }
        else
        {
            document = ReadDimensions(buffer);
            frameCount = ReadFrameCount(buffer);
            name = Path.GetFileNameWithoutExtension(fileName);
            this.stream = stream;
        }
    }

    /// <summary>
    /// Document format reported for ICO files.
    /// </summary>
    private static readonly DocumentFormat format = DocumentFormat.Tiff2();

    /// <summary>
    /// Checks if stream contains ICO file signature.
    /// </summary>
    /// <param name="stream">Source stream</param>
    /// <returns>True if contains ICO file signature otherwise false</returns>
    public static bool IsValidStream(Stream stream)
    {
        StreamUtilities.ValidateReadable(stream, true);

        long position = stream.Position;

        // Fewer than 8 bytes from the current position means no full header, so the stream is
        // rejected without reading.
        if (stream.Length - position < 8)
            return false;

        else
        {
            ByteBuffer br = new ByteBuffer(stream, 8);

            byte[] buffer = br.CopyPrefix(8);

            stream.Position = position;
            return HasSignature(buffer);
        }
    }

    /// <summary>
    /// Checks if base64 string contains ICO file signature.
    /// </summary>
    /// <param name="base64">String converted in base64 format.</param>
    public static bool IsValidBase64(string base64)
    {
        // String is not set.
        if (TextFlow.IsNullOrWhiteSpace(base64))
            throw new ArgumentException(string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678650069)), StringTable.Lookup(678649982));

        // Decodes the whole string. Invalid base64 throws FormatException.
        return HasSignature(
            Convert.FromBase64String(base64)
        );
    }

    /// <summary>
    /// ICO header: a reserved zero word followed by type 1 (icon), i.e. bytes 00 00 01 00.
    /// </summary>
    private static bool HasSignature(byte[] buffer)
    {
        return buffer.Length >= 4 && buffer[0] == 0 &&
            buffer[1] == 0 && buffer[2] == 1 && buffer[3] == 0;
    }

    private static Dimensions2 ReadDimensions(byte[] buffer)
    {
        // Bytes 6 and 7 are the width and height of the first directory entry.
        byte width = buffer[6];
        byte height = buffer[7];

        return new Dimensions2(width, height);
    }

    private static ushort ReadFrameCount(byte[] buffer)
    {
        // Bytes 4 and 5 hold the image count; on a little-endian host, 03 00 gives 3.
        ushort num = BitConverter.ToUInt16(buffer, 4);

        // Treat an unspecified image count as one image.
        if (num == 0)
            num = 1;
        return num;
    }

    /// <summary>
    /// Document format reported for ICO files.
    /// </summary>
    public override DocumentFormat Document => format;

    public ushort GetFrameCount()
    {
        // The count is cached from the header but still refused once the item is disposed.
        if (disposed)
            throw new ObjectDisposedException(StringTable.Lookup(678649931));

        return frameCount;
    }
}
