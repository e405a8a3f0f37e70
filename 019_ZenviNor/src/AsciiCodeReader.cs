/*
 * Reads CAD group-code/value pairs from a text stream, with one line for each code and one or more
 * lines for each value, and returns them as CadCodeValue objects. GetVersion throws on a bad code
 * line, while GetCodeValue returns null. Both methods ask CadParameterFactory for the code's type
 * to decide how to treat the value. A run of hex binary chunk codes is joined into one value.
 * String values are decoded through TextDecoder with the current code page.
 */
using System.IO;
using System.Text;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;

internal sealed class AsciiCodeReader : ICadFileFormatInfo
{
    private TextReader reader;

    private readonly Stream stream;

    private int groupCode;

    /// <summary>
    /// Set after a binary chunk run has already read the next group code into groupCode. The next
    /// call then uses that code instead of reading a new line, and each read method clears the flag
    /// on entry.
    /// </summary>
    private bool hasPendingCode;

    private CodePageSettings settings;

    private CodePages codePage;

    public AsciiCodeReader(Stream stream, CodePageSettings options)
    {
        this.stream = stream;
        settings = options;
        codePage = options.GetDefaultCodePage();
        // Code page 28591 maps every byte to exactly one char, so each line keeps its raw bytes
        // and DecodeString can recover them before the real code page is applied.
        reader = new StreamReader(stream, Encoding.GetEncoding(28591));
        hasPendingCode = false;
    }

    public CadFileFormat GetFileFormat()
    {
        return CadFileFormat.Ascii;
    }

    public void Reset()
    {
    }

    /// <summary>
    /// Unlike GetCodeValue, a bad code line throws here, comment pairs are skipped, and
    /// ArbitraryText values are decoded.
    /// </summary>
    public CadCodeValue GetVersion()
    {
        if (!hasPendingCode)
        {
            ReadGroupCode();
        }
        else
        {
            hasPendingCode = false;
        }

        CadGroupCodeTypes gctType = CadParameterFactory.GetGroupCodeType(groupCode);
        switch (gctType)
        {
            case CadGroupCodeTypes.StringEx:
            case CadGroupCodeTypes.String:
            case CadGroupCodeTypes.String255:
            case CadGroupCodeTypes.ArbitraryText:
            {
                string value = reader.ReadLine();
                string decoded = DecodeString(value);
                return new CadCodeValue(groupCode, decoded);
            }

            case CadGroupCodeTypes.StringHexBinaryChunk:
            {
                int groupCode1 = groupCode;
                StringBuilder value1 = new StringBuilder();
                string line;
                do
                {
                    line = reader.ReadLine();
                    value1.Append(line);
                    ReadGroupCode();
                }
                while (groupCode == groupCode1);
                hasPendingCode = true;
                return new CadCodeValue(groupCode1, value1.ToString());
            }

            case CadGroupCodeTypes.Comment:
            {
                string commentValue = reader.ReadLine();
                // The comment text is read only to move past it. The recursive call returns the
                // pair that follows, recursing once per consecutive comment.
                return GetVersion();
            }
        }

        {
            string value = reader.ReadLine();
            return new CadCodeValue(groupCode, value);
        }
    }

    /// <summary>
    /// Returns null when the code line is not an integer. This includes the end of the stream,
    /// where ReadLine gives null and TryParse fails.
    /// </summary>
    public CadCodeValue GetCodeValue()
    {
        if (!hasPendingCode)
        {
            if (!TryReadGroupCode())
            {
                return null;
            }
        }
        else
        {
            hasPendingCode = false;
        }

        CadGroupCodeTypes gctType = CadParameterFactory.GetGroupCodeType(groupCode);
        switch (gctType)
        {
            case CadGroupCodeTypes.StringEx:
            case CadGroupCodeTypes.String:
            case CadGroupCodeTypes.String255:
            {
                string value = reader.ReadLine();
                string decoded = DecodeString(value);
                return new CadCodeValue(groupCode, decoded);
            }

            case CadGroupCodeTypes.ArbitraryText:
            case CadGroupCodeTypes.StringHexHandle:
            {
                string value1 = reader.ReadLine();
                return new CadCodeValue(groupCode, value1);
            }

            case CadGroupCodeTypes.StringHexBinaryChunk:
            {
                int groupCode1 = groupCode;
                StringBuilder value1 = new StringBuilder();
                string line;
                do
                {
                    line = reader.ReadLine();
                    value1.Append(line);
                    // If the run reaches the end of the stream or a bad code, the text gathered so
                    // far is dropped and null is returned.
                    if (!TryReadGroupCode())
                    {
                        return null;
                    }
                }
                while (groupCode == groupCode1);
                hasPendingCode = true;
                return new CadCodeValue(groupCode1, value1.ToString());
            }
        }

        string rawValue = reader.ReadLine();
        return new CadCodeValue(groupCode, rawValue);
    }

    /// <summary>
    /// The check looks at the current page, so once it is Utf8, whether from the settings default
    /// or an earlier call, every later call is ignored.
    /// </summary>
    public void SetCodePage(CodePages codePage)
    {
        if (this.codePage != CodePages.Utf8)
        {
            this.codePage = codePage;
        }
    }

    private void ReadGroupCode()
    {
        string code = reader.ReadLine();
        // int.TryParse accepts surrounding whitespace, so a code line of "  0" yields 0.
        if (!int.TryParse(code, out groupCode))
        {
            throw new CadException(ResourceStrings2.GetString(-923293768));
        }
    }

    private bool TryReadGroupCode()
    {
        string code = reader.ReadLine();
        if (!int.TryParse(code, out groupCode))
        {
            return false;
        }

        return true;
    }

    private string DecodeString(string protectedString)
    {
        // Converting the Latin-1 string back to bytes undoes the reader's byte-to-char mapping.
        // TextDecoder therefore sees the file's original bytes, together with the settings' code
        // page, MIF code page and auto-detect flag.
        byte[] bytes = Encoding.GetEncoding(28591).GetBytes(protectedString);
        return TextDecoder.Decode(bytes, codePage, settings.GetCodePage(), settings.GetMifCodePage(), settings.GetAutoDetect());
    }
}
