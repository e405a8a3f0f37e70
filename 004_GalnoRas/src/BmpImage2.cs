using System;
using System.IO;

using GalnoRas.Viewer.Exceptions;

/// <summary>
/// BMP image resource built from base64 text or a stream. Data whose first two bytes are not "BM"
/// is rejected.
/// </summary>
internal sealed class BmpImage2 : RasterImageResourceBase2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BmpImage2"/> class.
    /// </summary>
    /// <param name="name">Image name.</param>
    /// <param name="base64">Base64-encoded image data.</param>
    /// <exception cref="InvalidImageFormatException">Passed image is not supported.</exception>
    public BmpImage2(string name, string base64) : base(true)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(name))
            throw new ArgumentException("Name cannot be empty", "name");

        if (TextDirectionHelper.IsWhiteSpaceOnly(base64))
            throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");

        // The decoded bytes go into a new memory stream. If the header check fails, it is disposed
        // before throwing.
        dataStream = new MemoryStream();
        Base64DataUri.WriteBase64ToStream(base64, dataStream, true);

        // 26 bytes cover the signature plus the width and height fields at offsets 18 and 22.
        BufferedStreamReader2 s = new BufferedStreamReader2(dataStream, 26);
        var header = s.ReadBytes(26);
        if (!IsBmpHeader(header))
        {
            dataStream.Dispose();
            throw new InvalidImageFormatException("Image is not BMP");
        }

        imageMetadata = ReadFrameSize(header);
        fileName = Path.GetFileNameWithoutExtension(name);
        textCache = base64;

        // Rewinds the in-memory copy so reading starts at its first byte. The start offset is
        // therefore 0.
        dataStream.Position = 0;
        bqin = 0;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BmpImage2"/> class.
    /// </summary>
    /// <param name="name">Image name.</param>
    /// <param name="stream">Stream containing image data.</param>
    /// <param name="leaveOpen">Whether the stream stays open.</param>
    /// <exception cref="ArgumentException">Image name cannot be empty.</exception>
    /// <exception cref="InvalidImageFormatException">Passed image is not supported.</exception>
    public BmpImage2(string name, Stream stream, bool leaveOpen) : base(!leaveOpen)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(name))
            throw new ArgumentException("Name cannot be empty", "name");

        StreamGuard.ValidateReadableStream(stream, true);

        // The caller's position is kept in bqin, so the image may start mid-stream.
        bqin = stream.Position;
        BufferedStreamReader2 s = new BufferedStreamReader2(stream, 26);
        var header = s.ReadBytes(26);
        // Restored before the header check, so a rejected stream is left where it was.
        stream.Position = bqin;

        if (!IsBmpHeader(header))
            throw new InvalidImageFormatException("Image is not BMP");

        imageMetadata = ReadFrameSize(header);
        fileName = Path.GetFileNameWithoutExtension(name);
        dataStream = stream;
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly GalnoRas.Viewer.Drawing.Image2DFormat BmpFormat = GalnoRas.Viewer.Drawing.Image2DFormat.Bmp;
    public static bool IsBmpStream(Stream stream)
    {
        StreamGuard.ValidateReadableStream(stream, true);

        var currentPosition = stream.Position;
        // Fewer than 26 remaining bytes return false instead of reading past the end.
        if (stream.Length - currentPosition < 26)
            return false;

        BufferedStreamReader2 s = new BufferedStreamReader2(stream, 26);
        byte[] header = s.ReadBytes(26);
        stream.Position = currentPosition;

        return IsBmpHeader(header);
    }

    /// <summary>
    /// Determines whether base64-encoded string is a BMP image.
    /// </summary>
    /// <param name="base64">Base64-encoded image data.</param>
    /// <returns>true if image format is BMP; otherwise - false.</returns>
    /// <exception cref="ArgumentException"><paramref name="base64" /> cannot be null, empty or whitespaces.</exception>
    public static bool IsBmpBase64(string base64)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(base64))
            throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");

        // Invalid base64 throws FormatException from Convert.
        byte[] decoded = global::System.Convert.FromBase64String(base64);
        return decoded.Length >= 2 && IsBmpHeader(decoded);
    }

    /// <summary>
    /// Only the two-byte "BM" signature is checked.
    /// </summary>
    private static bool IsBmpHeader(byte[] header) { return header[0] == 'B' && header[1] == 'M'; }

    /// <summary>
    /// Width and height are read with BitConverter and cast to ushort, which keeps the low 16 bits.
    /// A negative height (top-down bitmap) is taken as its absolute value. Example: 70000 becomes 4464.
    /// </summary>
    private static FrameSize ReadFrameSize(byte[] header)
    {
        var width = BitConverter.ToInt32(header, 18);
        var height = BitConverter.ToInt32(header, 22);

        var size = new FrameSize((ushort)width, (ushort)Math.Abs((long)height));

        return size;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override GalnoRas.Viewer.Drawing.Image2DFormat __n106da75abacd19c75dd0f81d() { return BmpFormat; }
}
