/*
 * Holds an embedded OpenType font given either as base64 text or as a binary stream. Both paths
 * accept the data only if its first 82 bytes pass the signature check. The base64 constructor
 * decodes the text into its own memory stream, keeps the original string and rewinds to zero. The
 * stream constructor records the caller's position, checks the signature there, restores the
 * position and keeps the caller's stream. In both cases the name is stored without directory or
 * extension. IsEotFont and IsEotFromBase64 run the same check without creating an instance.
 */
using System;
using System.IO;
using System.Collections.Generic;
using GalnoRas.Viewer.Exceptions;

internal sealed class EotFontData : FontResourceBase2
{
    #region Fields

    /// <summary>
    /// A single format object shared by all instances and returned by GetFileInfo.
    /// </summary>
    private static readonly FontFormat EmbeddedOpenTypeFormat = FontFormat.GetEmbeddedOpenType();

    #endregion Fields

    #region Constructors

    /// <summary>
    /// This constructor passes true to the base, while the stream constructor passes the negation
    /// of disposeStream.
    /// </summary>
    public EotFontData(string eotName, string eotContentInBase64) : base(true)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(eotName))
        {
            throw new ArgumentException("Name cannot be empty", "eotName");
        }

        if (TextDirectionHelper.IsWhiteSpaceOnly(eotContentInBase64))
        {
            throw new ArgumentException("String with base64-encoded content of EOT font cannot be null, empty or whitespaces", "eotContentInBase64");
        }

        _originalStream = new MemoryStream();
        Base64DataUri.WriteBase64ToStream(eotContentInBase64, _originalStream, true);
        var reader = new BufferedStreamReader2(_originalStream, 82);
        var sign = reader.ReadBytes(82);
        if (!HasCorrectSignature(sign))
        {
            // The memory stream created here is disposed before throwing, because no instance will
            // exist to own it.
            _originalStream.Dispose();
            throw new InvalidFontFormatException("Base64-encoded string is not a EOT font");
        }

        // For example, a name of "fonts/body.eot" is stored as "body".
        _name = Path.GetFileNameWithoutExtension(eotName);
        cachedContent = eotContentInBase64;

        // Reading the signature advanced the position, so the stream is rewound to where the font
        // data starts.
        _originalStream.Position = 0;
        _startPosition = 0;
    }

    public EotFontData(string eotName, Stream eotBinaryStream, bool disposeStream) : base(!disposeStream)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(eotName))
        {
            throw new ArgumentException("Name cannot be empty", "eotName");
        }

        StreamGuard.ValidateReadableStream(eotBinaryStream, true);

        // The font content starts at the caller's current position, not necessarily at zero.
        _startPosition = eotBinaryStream.Position;

        var reader = new BufferedStreamReader2(eotBinaryStream, 82);
        var sign = reader.ReadBytes(82);
        // The position is restored before the check, so a rejected stream is also left where the
        // caller had it.
        eotBinaryStream.Position = _startPosition;
        
        if (!HasCorrectSignature(sign))
        {
            throw new InvalidFontFormatException("Binary content is not an EOT font");
        }

        _name = Path.GetFileNameWithoutExtension(eotName);
        // The caller's stream is kept as is rather than copied.
        _originalStream = eotBinaryStream;
    }

    #endregion

    //////////////////////////////////////////////////////////
    #region Public static members

    public static Boolean IsEotFont(Stream source)
    {
        StreamGuard.ValidateReadableStream(source, true);
        // The same peek-and-restore as in the stream constructor, so the caller's position is
        // unchanged whatever the result.
        var startPosition = source.Position;
        var reader = new BufferedStreamReader2(source, 82);
        var sign = reader.ReadBytes(82);
        source.Position = startPosition;

        return HasCorrectSignature(sign);
    }

    public static Boolean IsEotFromBase64(String base64)
    {
        if (String.IsNullOrEmpty(base64))
        {
            throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
        }

        // Text that is not valid base64 makes Convert throw a FormatException here.
        Byte[] decoded = Convert.FromBase64String(base64);
        // The length check keeps HasCorrectSignature from indexing past the end of shorter data.
        return decoded.Length >= 82 && HasCorrectSignature(decoded);
    }

    #endregion Public static members

    //////////////////////////////////////////////////////////
    #region Private static members

    /// <summary>
    /// Checks if source stream contains EOT font format
    /// </summary>
    /// <param name="sign">Array of first 82 bytes from source stream</param>
    /// <returns>True if source stream contents EOT font format, false otherwise</returns>
    private static Boolean HasCorrectSignature(Byte[] sign)
    {
        // Reads four bytes at offset 8 in machine byte order, which is little-endian on common
        // platforms; for example, bytes 01 00 02 00 give 0x20001, an accepted value.
        var version = BitConverter.ToUInt32(sign, 8);
        var acceptedVersions = new List<UInt32>(3) { 0x10000, 0x20001, 0x20002 };
        if (!acceptedVersions.Contains(version))
        {
            return false;
        }

        // Besides the two marker bytes, all eighteen bytes from offset 64 through 81 must be zero,
        // and any nonzero byte among them rejects the input.
        return
            sign[34] == 0x4C && // Character 'L' in every EOT font format
            sign[35] == 0x50 && // Character 'P' in every EOT font format
            sign[64] == 0x00 &&
            sign[65] == 0x00 &&
            sign[66] == 0x00 &&
            sign[67] == 0x00 &&
            sign[68] == 0x00 &&
            sign[69] == 0x00 &&
            sign[70] == 0x00 &&
            sign[71] == 0x00 &&
            sign[72] == 0x00 &&
            sign[73] == 0x00 &&
            sign[74] == 0x00 &&
            sign[75] == 0x00 &&
            sign[76] == 0x00 &&
            sign[77] == 0x00 &&
            sign[78] == 0x00 &&
            sign[79] == 0x00 &&
            sign[80] == 0x00 &&
            sign[81] == 0x00;
    }

    #endregion Private static members

    //////////////////////////////////////////////////////////
    #region Public overridden members

    public override FontFormat GetFileInfo()
    {
        return EmbeddedOpenTypeFormat;
    }

    #endregion Public overridden members
}
