/*
 * Reads binary group-code/value pairs from a stream. Each pair starts with a group code, and the
 * code's type fixes how the value is read: 1, 2, 4 or 8 bytes into a shared scratch buffer, a
 * zero-terminated string decoded with the current code page, or a run of length-prefixed binary
 * chunks that are joined together. GetVersion throws EndOfStreamException on truncated input.
 * GetCodeValue returns null on truncated input instead. Both methods share CurrentGroupCode and
 * hasPendingCode. When a chunk run has already read the next pair's group code, that code is kept
 * for the following call rather than read again.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;

/// <summary>
/// Represents binary group code reader
/// </summary>
internal class CadBinaryCodeReader : ICadFileFormatInfo
{
    #region Fields

    /// <summary>
    /// Holds the group code of the pair being read. When hasPendingCode is true, it also carries a
    /// code over from one call to the next.
    /// </summary>
    protected int CurrentGroupCode;

    private readonly ZenviNor.StreamContainer stream;
    /// <summary>
    /// Set after a chunk run, whose loop ends by reading the group code of the next pair. The next
    /// Get call then skips reading a code and clears the flag.
    /// </summary>
    private bool hasPendingCode;
    private CodePageSettings settings;

    /// <summary>
    /// Scratch space shared by every fixed-size read, group-code read and chunk read; each read
    /// fills it from offset 0 and overwrites the previous contents.
    /// </summary>
    private readonly byte[] buffer = new byte[127];
    #endregion

    #region ICadFileFormatInfo interface

    /// <summary>
    /// Starts as the settings' default code page; SetCodePage may replace it later.
    /// </summary>
    private ZenviNor.CodePages codePage;

    public CadBinaryCodeReader(ZenviNor.StreamContainer stream, CodePageSettings streamHandler)
    {
        this.stream = stream;
        codePage = streamHandler.GetDefaultCodePage();
        settings = streamHandler;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public CadFileFormat GetFileFormat()
    {
        return CadFileFormat.Binary;
    }

    public void Reset()
    {
        // Moves to absolute byte offset 22, so the next group code is read from there.
        stream.Seek(22, ZenviNor.SeekOrigin.Begin);
    }

    public CadCodeValue GetVersion()
    {
        #region Reading Point

        // A code left pending by a chunk run is used here; reading another code would skip a pair.
        if (!hasPendingCode)
        {
            ReadGroupCode();
        }
        else
        {
            hasPendingCode = false;
        }

        int length;
        // The value width follows the code's type: Boolean 1 byte, Short 2, Integer 4, Double and
        // Long 8.
        switch (CadParameterFactory.ToIntegralParameterType(CadParameterFactory.GetGroupCodeType(CurrentGroupCode)))
        {
            case CadIntegralParameterType.Boolean:
                length = 1;
                DeleteRecord(length);
                return new CadBinaryCodeValue(CurrentGroupCode, buffer, length);

            case CadIntegralParameterType.Short:
                length = 2;
                DeleteRecord(length);
                return new CadBinaryCodeValue(CurrentGroupCode, buffer, length);

            case CadIntegralParameterType.Integer:
                length = 4;
                DeleteRecord(length);
                return new CadBinaryCodeValue(CurrentGroupCode, buffer, length);

            case CadIntegralParameterType.Double:
            case CadIntegralParameterType.Long:
                length = 8;
                DeleteRecord(length);
                return new CadBinaryCodeValue(CurrentGroupCode, buffer, length);

            case CadIntegralParameterType.String:
                switch (CadParameterFactory.GetGroupCodeType(CurrentGroupCode))
                {
                    case CadGroupCodeTypes.StringEx:
                    case CadGroupCodeTypes.String255:
                    case CadGroupCodeTypes.StringHexHandle:
                    case CadGroupCodeTypes.ArbitraryText:
                    case CadGroupCodeTypes.String:
                    case CadGroupCodeTypes.StringHexIds:
                        string resultString = GetString();
                        return new CadBinaryCodeValue(CurrentGroupCode, resultString);
                    case CadGroupCodeTypes.Comment:
                        // This strict path throws for comment codes, while GetCodeValue returns
                        // null for them.
                        throw new Exception("This section for reading DWG object comments");
                }
                // Any other string subtype leaves the switch and is read as a zero-terminated
                // string by the fallback at the end.
                break;

            case CadIntegralParameterType.Binary:
                if (CadParameterFactory.GetGroupCodeType(CurrentGroupCode) == CadGroupCodeTypes.StringHexBinaryChunk)
                {
                    var codeVal = CurrentGroupCode;
                    using (var ms = new MemoryStream())
                    {
                        // Each chunk is one length byte followed by that many bytes, then the next
                        // group code. For example, code C with lengths 3 and 2, followed by a
                        // different code, gives 5 joined bytes.
                        do
                        {
                            int chanksCount = ReadByteOrThrow();
                            DeleteRecord(chanksCount);
                            ms.Write(buffer, 0, chanksCount);
                            ReadGroupCode();
                        }
                        while (CurrentGroupCode == codeVal);
                        // The loop stopped on a code that differs from codeVal, and that code
                        // belongs to the next pair.
                        hasPendingCode = true;
                        var bytes = ms.ToArray();
                        return new CadBinaryCodeValue(codeVal, bytes, bytes.Length);
                    }
                }
                break;
            
        }

        // Fallback for every case not returned above: the value is read as a zero-terminated
        // string.
        return new CadBinaryCodeValue(CurrentGroupCode, GetString());

        #endregion
    }

    /// <summary>
    /// Reading codes and corresponded values
    /// </summary>
    /// <returns></returns>
    public CadCodeValue GetCodeValue()
    {
        #region Reading Point
        if (!hasPendingCode)
        {
            // Running out of data at a pair boundary gives null, which callers can treat as the
            // end of the data.
            if (!TryReadGroupCode())
                return null;
        }
        else
        {
            hasPendingCode = false;
        }

        int length;
        switch (CadParameterFactory.ToIntegralParameterType(CadParameterFactory.GetGroupCodeType(CurrentGroupCode)))
        {
            case CadIntegralParameterType.Boolean:
                length = 1;
                if (!TryReadRecord(length))
                    return null;
                return new CadBinaryCodeValue(CurrentGroupCode, buffer, length);

            case CadIntegralParameterType.Short:
                length = 2;
                if (!TryReadRecord(length))
                    return null;
                return new CadBinaryCodeValue(CurrentGroupCode, buffer, length);

            case CadIntegralParameterType.Integer:
                length = 4;
                if (!TryReadRecord(length))
                    return null;
                return new CadBinaryCodeValue(CurrentGroupCode, buffer, length);

            case CadIntegralParameterType.Double:
            case CadIntegralParameterType.Long:
                length = 8;
                if (!TryReadRecord(length))
                    return null;
                return new CadBinaryCodeValue(CurrentGroupCode, buffer, length);

            case CadIntegralParameterType.String:
                switch (CadParameterFactory.GetGroupCodeType(CurrentGroupCode))
                {
                    case CadGroupCodeTypes.StringEx:
                    case CadGroupCodeTypes.String255:
                    case CadGroupCodeTypes.StringHexHandle:
                    case CadGroupCodeTypes.ArbitraryText:
                    case CadGroupCodeTypes.String:
                    case CadGroupCodeTypes.StringHexIds:
                        string resultString = TryGetString();
                        return resultString != null ? new CadBinaryCodeValue(CurrentGroupCode, resultString) : null;
                    case CadGroupCodeTypes.Comment:
                        // Returns null without consuming the value, so the caller cannot tell this
                        // apart from the end of the data.
                        return null;
                }
                break;

            case CadIntegralParameterType.Binary:
                if (CadParameterFactory.GetGroupCodeType(CurrentGroupCode) == CadGroupCodeTypes.StringHexBinaryChunk)
                {
                    var codeVal = CurrentGroupCode;
                    using (var ms = new MemoryStream())
                    {
                        do
                        {
                            if (!TryReadRecord(1)) return null;
                            // The chunk length is a single unsigned byte, in the range 0 to 255.
                            int chanksCount = buffer[0];
                            if (!TryReadRecord(chanksCount)) return null;
                            ms.Write(buffer, 0, chanksCount);
                            if (!TryReadGroupCode()) return null;
                        }
                        while (CurrentGroupCode == codeVal);
                        hasPendingCode = true;
                        var bytes = ms.ToArray();
                        return new CadBinaryCodeValue(codeVal, bytes, bytes.Length);
                    }
                }
                break;
        }
        // Unlike GetVersion, an unmatched type gives null without reading anything.
        return null;
        #endregion
    }

    public void SetCodePage(ZenviNor.CodePages codePage)
    {
        // Once the page is Utf8, later calls have no effect; otherwise any page replaces the
        // current one.
        if (this.codePage != ZenviNor.CodePages.Utf8)
            this.codePage = codePage;
    }
    #endregion

    #region Algorithm

    /// <summary>
    /// Reads 2 bytes as a code. If the low byte is 0xFF, the code is extended: the second byte
    /// becomes the low byte and a third byte becomes the high byte. For example, on a little-endian
    /// machine bytes FF 10 20 give 0x10FF, which becomes 0x2010.
    /// </summary>
    protected virtual void ReadGroupCode()
    {
        CurrentGroupCode = ReadInt16();
        if ((CurrentGroupCode & 0xFF) == 0xFF)
        {
            int byte2 = ReadByteOrThrow();
            CurrentGroupCode = (CurrentGroupCode >> 8) & 0xFF;
            CurrentGroupCode |= byte2 << 8;
        }
    }

    /// <summary>
    /// Returns 0 to 255, or throws when the stream is exhausted.
    /// </summary>
    protected int ReadByteOrThrow()
    {
        int value = stream.ReadByte();
        if (value == -1)
            throw new EndOfStreamException();
        return value;
    }

    protected short ReadInt16()
    {
        DeleteRecord(2);
        var value = BitConverter.ToInt16(buffer, 0);
        return value;
    }

    #region Reader without ex
    /// <summary>
    /// Uses the same decoding as ReadGroupCode, but returns false if the 2nd or 3rd byte is
    /// missing.
    /// </summary>
    private bool TryReadGroupCode()
    {
        if (!TryReadRecord(2)) return false;
        CurrentGroupCode = BitConverter.ToInt16(buffer, 0);
        if ((CurrentGroupCode & 0xFF) == 0xFF)
        {
            if (!TryReadRecord(1)) return false;
            int byte2 = buffer[0];
            CurrentGroupCode = (CurrentGroupCode >> 8) & 0xFF;
            CurrentGroupCode |= byte2 << 8;
        }
        return true;
    }
    #endregion

    /// <summary>
    /// Reads the specified number of bytes into the buffer.
    /// </summary>
    /// <param name="length">The length.</param>
    /// <exception cref="EndOfStreamException"></exception>
    private void DeleteRecord(int length)
    {
        int readedBytes;
        // A single Read call must deliver every requested byte; any shorter read throws.
        readedBytes = stream.Read(buffer, 0, length);
        if (readedBytes != length)
            throw new EndOfStreamException(string.Format("Can not delete next {0} bytes in dwg file", length - readedBytes));
    }

    private bool TryReadRecord(int length)
    {
        // On a short read, the bytes that did arrive are left in the buffer and false is returned.
        if (stream.Read(buffer, 0, length) != length)
            return false;
        return true;
    }

    /// <summary>
    /// Gets the string from stream.
    /// </summary>
    /// <returns>System.String.</returns>
    private string GetString()
    {
        var result = new System.Collections.Generic.List<byte>();
        // Collects bytes up to the terminating 0, which is consumed but not kept; -1 means the
        // data ended before a terminator.
        for (int value = stream.ReadByte(); value != 0; value = stream.ReadByte())
        {
            if (value == -1)
                throw new EndOfStreamException(ResourceStrings2.GetString(-923293900));
            result.Add((byte)value);
        }
        // Decodes with the current code page together with the settings' code page, MIF code page
        // and auto-detect option; an immediately terminated string decodes an empty array.
        var str = TextDecoder.Decode(result.ToArray(), codePage, settings.GetCodePage(), settings.GetMifCodePage(), settings.GetAutoDetect());
        return str;
    }
    private string TryGetString()
    {
        var result = new System.Collections.Generic.List<byte>();
        for (int value = stream.ReadByte(); value != 0; value = stream.ReadByte())
        {
            // Returning null here makes GetCodeValue return null as well.
            if (value == -1)
                return null;
            result.Add((byte)value);
        }
        var str = TextDecoder.Decode(result.ToArray(), codePage, settings.GetCodePage(), settings.GetMifCodePage(), settings.GetAutoDetect());
        return str;
    }
    #endregion
}
