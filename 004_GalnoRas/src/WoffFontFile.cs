/// <summary>
/// Font wrapper for WOFF fonts.
/// </summary>
internal sealed class WoffFontFile : FontResourceBase2
{
    /// <summary>
    /// Constructs WOFF font wrapper using namefile and base64-encoded font content.
    /// </summary>
    /// <param name="name">Font name.</param>
    /// <param name="data">Base64-encoded font content.</param>
    public WoffFontFile(string name, string data) : base(true)
    {
        // The name is checked before any content is decoded, and whitespace-only names are
        // rejected as well as empty ones.
        if (TextDirectionHelper.IsWhiteSpaceOnly(name))
        {
            throw new System.ArgumentException("Name cannot be empty", "name");
        }

        if (TextDirectionHelper.IsWhiteSpaceOnly(data))
        {
            throw new System.ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
        }

        // The decoded bytes go into a MemoryStream created here, so this instance owns it.
        contentStream = new System.IO.MemoryStream();
        Base64DataUri.WriteBase64ToStream(data, contentStream, true);
        // Only the first 16 bytes are read for the header check. Shorter content fails it.
        BufferedStreamReader2 reader = new BufferedStreamReader2(contentStream, 16);
        if (!IsWoffHeader(reader.ReadBytes(16)))
        {
            // A rejected instance is never handed out, so the stream created above is disposed
            // here.
            contentStream.Dispose();
            throw new GalnoRas.Viewer.Exceptions.InvalidFontFormatException("Base64-encoded string is not a WOFF font");
        }

        // The directory and extension are dropped, so "fonts/Arial.woff" becomes "Arial".
        fontName = System.IO.Path.GetFileNameWithoutExtension(name);
        // The original Base64 text is kept alongside the decoded stream.
        cachedContent = data;
        // Reading the header moved the position forward. Readers expect the content to start at 0.
        contentStream.Position = 0;
        startPosition = 0;
    }

    /// <summary>
    /// Constructs WOFF font wrapper using namefile and font binary content.
    /// </summary>
    /// <param name="name">Font name.</param>
    /// <param name="data">Stream that represents font binary data. Position of the stream will be restored after method execution.</param>
    /// <param name="disposeStream">Set to true if you want stream to be disposed automatically after renderer object is disposed.</param>
    public WoffFontFile(string name, System.IO.Stream data, bool disposeStream) : base(!disposeStream)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(name))
        {
            throw new System.ArgumentException("Name cannot be empty", "name");
        }

        StreamGuard.ValidateReadableStream(data, true);
        // The font is taken to start at the caller's current position, not at 0.
        startPosition = data.Position;
        BufferedStreamReader2 reader = new BufferedStreamReader2(data, 16);
        byte[] header = reader.ReadBytes(16);
        // The position is restored before the check, so the caller's stream is left unmoved even
        // when the content is rejected.
        data.Position = startPosition;
        if (!IsWoffHeader(header))
        {
            throw new GalnoRas.Viewer.Exceptions.InvalidFontFormatException("Binary content is not a WOFF font");
        }

        fontName = System.IO.Path.GetFileNameWithoutExtension(name);
        // The caller's stream is kept rather than copied, so it must stay open and unmoved for the
        // life of this wrapper.
        contentStream = data;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly FontFormat WoffFormat = FontFormat.GetWoff();

    /// <summary>
    /// The main method to check if specific binary content or file content is WOFF font.
    /// </summary>
    public static bool IsWoffStream(System.IO.Stream stream)
    {
        StreamGuard.ValidateReadableStream(stream, true);
        // The position is restored after reading, so probing a stream has no lasting effect on it.
        long position = stream.Position;
        BufferedStreamReader2 reader = new BufferedStreamReader2(stream, 16);
        byte[] header = reader.ReadBytes(16);
        stream.Position = position;
        return IsWoffHeader(header);
    }

    /// <summary>
    /// The method checks if specific base64-encoded content is WOFF font.
    /// </summary>
    public static bool IsWoffBase64(string data)
    {
        // Only null and empty are rejected here. Text that is not valid Base64 makes
        // FromBase64String throw FormatException.
        if (string.IsNullOrEmpty(data))
        {
            throw new System.ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
        }

        // The whole string is decoded even though only the first 16 bytes are inspected.
        bool result = IsWoffHeader(System.Convert.FromBase64String(data));
        return result;
    }

    /// <summary>
    /// Common method that checks if specific byte content is WOFF font.
    /// </summary>
    private static bool IsWoffHeader(byte[] header)
    {
        // Short or null input gives false instead of an exception.
        if (header == null || header.Length < 16)
        {
            return false;
        }

        // Bytes 0 to 3 must hold a fixed signature, and bytes 14 and 15 must both be zero.
        if (header[0] == 0x77 && header[1] == 0x4F && header[2] == 0x46 && header[3] == 0x46 && header[14] == 0 && header[15] == 0)
        {
            return true;
        }

        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override FontFormat GetFileInfo()
    {
        // Every instance returns the same shared format object.
        return WoffFormat;
    }
}
