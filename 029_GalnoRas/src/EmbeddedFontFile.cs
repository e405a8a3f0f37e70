/*
 * Wraps an embedded resource whose first 16 bytes must carry a fixed signature. One constructor
 * decodes base64 text into its own MemoryStream. The other adopts a caller's stream and keeps that
 * stream's current position as the start offset. Both read a 16-byte prefix, check it with
 * HasSignature, and throw ConversionException if it does not match. The static IsValidFile and
 * IsValidBase64 run the same check without building an instance.
 */
using System;
using System.IO;

internal sealed class EmbeddedFontFile : ResourceBase
{
    public EmbeddedFontFile(string path, string ofdFilePath)
        : base(true)
    {
        if (TextFlow.IsNullOrEmpty(path))
        {
            throw new ArgumentException("Value cannot be null or empty.", "path");
        }

        if (TextFlow.IsNullOrEmpty(ofdFilePath))
        {
            throw new ArgumentException(@"Value cannot be null or empty");
        }

        // The decoded bytes go into a stream this instance owns, which is disposed right away if
        // the signature check fails.
        contentStream = new MemoryStream();
        DataUriHelper.WriteBase64(ofdFilePath, contentStream, true);
        ByteBuffer binaryStreamEngine = new ByteBuffer(contentStream, 16);
        byte[] header = binaryStreamEngine.CopyPrefix(16);
        if (HasSignature(header))
        {
            resourceName = Path.GetFileNameWithoutExtension(path);
            // Keeps the original base64 text next to the decoded stream.
            cachedText = ofdFilePath;
            // Reading the prefix moved the stream, so it is rewound to 0 before it is used as
            // content.
            contentStream.Position = 0L;
            streamOffset = 0L;
            return;
        }

        contentStream.Dispose();
        throw new ConversionException("Cannot read file format. It is not a valid OFD or zipped OFD.");
    }

    public EmbeddedFontFile(string path, Stream stream, bool disposeStream)
        : base(!disposeStream)
    {
        if (TextFlow.IsNullOrEmpty(path))
        {
            throw new ArgumentException("Value cannot be null or empty.", "path");
        }

        StreamUtilities.ValidateReadable(stream, true);
        // Records where the caller's data starts, so a stream already partly read can still be
        // validated and used from that point.
        streamOffset = stream.Position;
        ByteBuffer binaryStreamEngine = new ByteBuffer(stream, 16);
        byte[] header = binaryStreamEngine.CopyPrefix(16);
        // Restores the recorded position after reading the prefix, so the adopted stream is handed
        // over unchanged.
        stream.Position = streamOffset;
        if (HasSignature(header))
        {
            resourceName = Path.GetFileNameWithoutExtension(path);
            contentStream = stream;
            return;
        }

        // On failure the caller's stream is left open, because the caller passed it in.
        throw new ConversionException("Cannot read file format. It is not a valid OFD or zipped OFD.");
    }

    private static readonly ViewKind viewKind = ViewKind.GetHtml();

    public static bool IsValidFile(Stream stream)
    {
        StreamUtilities.ValidateReadable(stream, true);
        long position = stream.Position;
        ByteBuffer binaryStreamEngine = new ByteBuffer(stream, 16);
        byte[] header = binaryStreamEngine.CopyPrefix(16);
        // Restores the stream position, so checking a file has no side effect on the caller's
        // stream.
        stream.Position = position;
        return HasSignature(header);
    }

    public static bool IsValidBase64(string base64)
    {
        if (string.IsNullOrEmpty(base64))
        {
            throw new ArgumentException("Value cannot be null or empty");
        }

        // Convert.FromBase64String throws FormatException on text that is not valid base64, so the
        // check does not return false in that case.
        byte[] data = Convert.FromBase64String(base64);
        return HasSignature(data);
    }

    /// <summary>
    /// A match needs at least 16 bytes, the first four equal to fixed values, and bytes 14 and 15
    /// both zero; the bytes between them are not checked.
    /// </summary>
    private static bool HasSignature(byte[] data)
    {
        return data.Length >= 16 && data[0] == 119 && data[1] == 79 && data[2] == 70 && data[3] == 70 && data[14] == 0 && data[15] == 0;
    }

    public override ViewKind GetViewKind()
    {
        return viewKind;
    }
}
