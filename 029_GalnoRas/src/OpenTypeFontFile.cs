using System;
using System.IO;

#region "OpenType font source"

/// <summary>
/// OpenType font file source.
/// The source accepts only streams that start with an OpenType header.
/// </summary>
internal sealed class OpenTypeFontFile : StreamDocumentBase
{
    private static readonly FontMetadata metadata = FontMetadata.hgr();

    #region "Public methods"

    /// <summary>Initializes <see cref="OpenTypeFontFile"/> instance</summary>
    /// <param name="documentName">Document name</param>
    /// <param name="documentGuid">Font data source</param>
    public OpenTypeFontFile(string documentName, string documentGuid)
        : base(true)
    {
        if (StringValidator.jop(documentName))
            throw new ArgumentException("Argument is null or empty", "documentName");

        if (StringValidator.jop(documentGuid))
            throw new ArgumentException(StringResolver.cpo(678653571));

        koz = new MemoryStream();
        PackageWriter.fdo(documentGuid, koz, true);

        FontTableReader reader = new FontTableReader(koz, 160);//The header is in the 160 first bytes
        if (!IsValid(reader.liz(160)))
        {
            koz.Dispose();
            throw new InvalidFontException(StringResolver.cpo(678650776));
        }
        kox = Path.GetFileNameWithoutExtension(documentName);
        kpa = documentGuid;
        koz.Position = 0;
        koy = 0;
    }

    /// <summary>Initializes <see cref="OpenTypeFontFile"/> instance</summary>
    /// <param name="documentName">Document name</param>
    /// <param name="dataStream">Input stream that is the source of the data.</param>
    /// <param name="releaseStream">Whether the stream is released by the client code.</param>
    public OpenTypeFontFile(string documentName, Stream dataStream, bool releaseStream)
        : base(!releaseStream)
    {
        if (StringValidator.jop(documentName))
            throw new ArgumentException("Argument is null or empty", StringResolver.cpo(678650826));

        StreamValidator.mco(dataStream, true);

        koy = dataStream.Position;
        FontTableReader reader = new FontTableReader(dataStream, 160);//The header is in the 160 first bytes
        byte[] buffer = reader.liz(160);
        dataStream.Position = koy;
        if (!IsValid(buffer))
        {
            throw new InvalidFontException(StringResolver.cpo(678650823));
        }

        kox = Path.GetFileNameWithoutExtension(documentName);
        koz = dataStream;
    }

    /// <summary>Checks if the stream holds an OpenType font</summary>
    /// <param name="dataStream">The stream to check. Its position before and after the call is the same.</param>
    /// <returns>True if dataStream is an OpenType font</returns>
    public static bool IsFontStream(Stream dataStream)
    {
        StreamValidator.mco(dataStream, true);
        long originalPosition = dataStream.Position;

        FontTableReader reader = new FontTableReader(dataStream, 160);
        byte[] header = reader.liz(160);
        dataStream.Position = originalPosition;

        return IsValid(header);
    }

    /// <summary>Checks if the base64 data holds an OpenType font</summary>
    /// <param name="data">Base64 encoded font data</param>
    /// <returns>True if data is an OpenType font</returns>
    public static bool IsBase64Font(string data)
    {
        if (string.IsNullOrEmpty(data))
            throw new ArgumentException(StringResolver.cpo(678653571));

        return IsValid(Convert.FromBase64String(data));
    }

    public override FontMetadata __n4a908bfeea973dd19f0e05c8()
    {
        return metadata;
    }

    #endregion

    #region "Private methods"

    private static bool IsValid(byte[] buffer)
    {
        // the header must hold the signature and the first table tag
        if (buffer.Length < 16)
            return false;

        // OTTO signature
        if (buffer[0] != 79 || buffer[1] != 84 || buffer[2] != 84 || buffer[3] != 79)
            return false;

        byte first = buffer[12];
        byte second = buffer[13];
        byte third = buffer[14];
        byte fourth = buffer[15];

        // the first table tag must be printable
        if (!BinaryHelper.jzq(first, 32, 126) || !BinaryHelper.jzq(second, 32, 126) || !BinaryHelper.jzq(third, 32, 126) || !BinaryHelper.jzq(fourth, 32, 126))
            return false;

        string tableTag = new string(new char[] { (char)buffer[12], (char)buffer[13], (char)buffer[14], (char)buffer[15] });
        if (tableTag.Equals(StringResolver.cpo(678650680), StringComparison.OrdinalIgnoreCase))
            return true;

        // OS/2 table
        int os2Index = BinaryHelper.jzq(buffer, new byte[] { 79, 83, 47, 50 }, 12);
        if (os2Index < 0)
            return false;

        // cmap table must follow the OS/2 table
        return BinaryHelper.jzq(buffer, new byte[] { 99, 109, 97, 112 }, os2Index + 4) > os2Index;
    }

    #endregion
}

#endregion
