/*
 * Woff2Font wraps WOFF2 font data, given as base64 text or as a stream, as a resource after
 * checking its 16-byte header signature. The text constructor decodes into its own MemoryStream
 * and disposes it if the check fails. The stream constructor records the start position, reads the
 * header and then rewinds so the data can be read from its start. The static helpers run the same
 * check without keeping the data.
 */
using System;
using System.IO;

internal sealed class Woff2Font : ResourceBase
{
    /// <summary>
    /// Shared by all instances and returned by GetViewKind.
    /// </summary>
    private static readonly
        ViewKind viewKind = ViewKind.GetEml();

    public Woff2Font(string fileName, string woffBase64) : base(true)
    {
        if (TextFlow.jop(fileName))
        {
            throw new ArgumentException(StringTable.Lookup(678653847),
                StringTable.Lookup(678650245));
        }

        if (TextFlow.jop(woffBase64))
        {
            throw new ArgumentException(StringTable.Lookup(678653571));
        }

        contentStream = new MemoryStream();
        // Decodes the base64 into the new stream before its header is read.
        DataUriHelper.WriteBase64(woffBase64, contentStream, true);
        var src = new ByteBuffer(contentStream, 16);
        if (!HasWoff2Signature(src.CopyPrefix(16)))
        {
            // The stream this constructor made is disposed before the throw.
            contentStream.Dispose();
            throw new ConversionException(StringTable.Lookup(678650258));
        }

        resourceName = Path.GetFileNameWithoutExtension(fileName);
        cachedText = woffBase64;
        // Rewinds after the header read and keeps the original text in cachedText.
        contentStream.Position = 0;
        streamOffset = 0;
    }

    public Woff2Font(string fileName, Stream woffStream, bool disposeWrapperStream) : base(!disposeWrapperStream)
    {
        if (TextFlow.jop(fileName))
        {
            throw new ArgumentException(StringTable.Lookup(678653847),
                StringTable.Lookup(678650306));
        }

        StreamUtilities.ValidateReadable(woffStream, true);

        streamOffset = woffStream.Position;
        var src = new ByteBuffer(woffStream, 16);
        var header = src.CopyPrefix(16);
        // The position is restored before the check, so even a rejected stream is left where the
        // caller had it. This constructor does not dispose a rejected stream.
        woffStream.Position = streamOffset;

        if (!HasWoff2Signature(header))
        {
            throw new ConversionException(StringTable.Lookup(678650335));
        }

        resourceName = Path.GetFileNameWithoutExtension(fileName);
        contentStream = woffStream;
    }

    public static bool IsWoff2Stream(Stream stream)
    {
        StreamUtilities.ValidateReadable(stream, true);

        // The position is saved and restored so the caller can read the stream from the same
        // place.
        var position = stream.Position;
        var src = new ByteBuffer(stream, 16);
        var header = src.CopyPrefix(16);

        stream.Position = position;

        return HasWoff2Signature(header);
    }

    public static bool IsWoff2Base64(string woffBase64)
    {
        if (TextFlow.jop(woffBase64))
        {
            throw new ArgumentException(StringTable.Lookup(678653571));
        }

        // Invalid base64 makes FromBase64String throw a FormatException. The length test keeps
        // HasWoff2Signature from indexing past a short array.
        var decoded = Convert.FromBase64String(woffBase64);
        return decoded.Length >= 16 && HasWoff2Signature(decoded);
    }

    private static bool HasWoff2Signature(byte[] header)
    {
        // Indexes up to 15, so the array must hold at least 16 bytes. It checks the first four
        // bytes and requires bytes 14 and 15 to be zero.
        return
            header[0] == 119 && //'w'
            header[1] == 79 && //'O'
            header[2] == 70 && //'F'
            header[3] == 50 && //'2'
            header[14] == 0 && //reserved high byte
            header[15] == 0; //reserved low byte
    }

    public override ViewKind GetViewKind()
    {
        return viewKind;
    }
}
