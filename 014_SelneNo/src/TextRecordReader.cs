/*
 * Reads an ASCII DXF stream as pairs of lines, a group code followed by its value, and returns
 * each pair as a CadAttribute. Lines are read as ISO-8859-1, so string values can be turned back
 * into raw bytes and decoded with the code page chosen through the options or ApplyStyle.
 * Consecutive binary lines with the same group code are joined into one value, which needs a
 * one-code lookahead held in groupCode and flagged by keepGroupCode. GetFirstColor throws on a
 * missing or non-numeric code, while GetSecondColor returns null.
 */
using System;
using System.Text;
using System.IO;

[TagAttribute]
internal sealed class TextRecordReader : IPaintSource
{
    private System.IO.TextReader reader;
    private readonly System.IO.Stream stream;
    private int groupCode;
    /// <summary>
    /// True when groupCode already holds a code read ahead at the end of a binary run, so the next
    /// call must use it instead of reading a line.
    /// </summary>
    private bool keepGroupCode = false;
    private SurfaceState options;
    private CodePage encoding;

    public TextRecordReader(System.IO.Stream stream, SurfaceState options)
    {
        this.stream = stream;
        this.options = options;
        encoding = options.GetInputSurface();
        // Code page 28591 maps each byte to one char and back, which DecodeLine relies on.
        reader = new System.IO.StreamReader(stream, System.Text.Encoding.GetEncoding(28591));
        keepGroupCode = false;
    }

    public DxfFileFormat GetBrushInfo()
    {
        return DxfFileFormat.Ascii;
    }

    public void Reset()
    {
    }

    public CadAttribute GetFirstColor()
    {
        if (!keepGroupCode)
        {
            ReadGroupCode();
        }
        else
        {
            keepGroupCode = false;
        }
        int code;
        StringBuilder builder;
        string line;
        switch (ColumnFactory.ClassifyCode(groupCode))
        {
            // Codes 310, 310, 0 produce one attribute: both 310 value lines are joined, the loop
            // stops on 0, and that 0 is kept for the next call.
            case DataTypeCode.Binary:
                code = groupCode;
                builder = new StringBuilder();
                do
                {
                    line = reader.ReadLine();
                    builder.Append(line);
                    ReadGroupCode();
                }
                while (groupCode == code);
                keepGroupCode = true;
                return new CadAttribute(code, builder.ToString());
            case DataTypeCode.String:
            case DataTypeCode.Name:
            case DataTypeCode.Text:
                line = DecodeLine(reader.ReadLine());
                return new CadAttribute(groupCode, line);
            // The comment value is skipped, and the next pair is read instead.
            case DataTypeCode.Comment:
                reader.ReadLine();
                return GetFirstColor();
            case DataTypeCode.Integer:
            case DataTypeCode.Double:
            default:
                line = reader.ReadLine();
                return new CadAttribute(groupCode, line);
        }
    }

    public CadAttribute GetSecondColor()
    {
        if (!keepGroupCode)
        {
            // End of stream (ReadLine returns null, which TryParse rejects) or a non-numeric code
            // ends reading with null.
            if (!TryReadGroupCode())
            {
                return null;
            }
        }
        else
        {
            keepGroupCode = false;
        }
        int code;
        StringBuilder builder;
        string line;
        switch (ColumnFactory.ClassifyCode(groupCode))
        {
            case DataTypeCode.Binary:
                code = groupCode;
                builder = new StringBuilder();
                do
                {
                    line = reader.ReadLine();
                    builder.Append(line);
                    // If the stream ends inside a binary run, the joined data is dropped and null
                    // is returned.
                    if (!TryReadGroupCode())
                    {
                        return null;
                    }
                }
                while (groupCode == code);
                keepGroupCode = true;
                return new CadAttribute(code, builder.ToString());
            case DataTypeCode.String:
            case DataTypeCode.Name:
            case DataTypeCode.Text:
                line = DecodeLine(reader.ReadLine());
                return new CadAttribute(groupCode, line);
            case DataTypeCode.Integer:
            case DataTypeCode.Double:
            // Comment codes are not listed here, so unlike in GetFirstColor they come back as
            // ordinary attributes.
            default:
                line = reader.ReadLine();
                return new CadAttribute(groupCode, line);
        }
    }

    public void ApplyStyle(CodePage encoding)
    {
        // Once UTF-8 is selected it stays selected; any other code page can be replaced.
        if (this.encoding != CodePage.Utf8)
        {
            this.encoding = encoding;
        }
    }

    private void ReadGroupCode()
    {
        string line = reader.ReadLine();
        // TryParse accepts surrounding spaces, so padded codes such as "  0" parse.
        if (!int.TryParse(line, out groupCode))
        {
            throw new DecodeException(StringDecoder.DecodeString(312965149));
        }
    }

    private bool TryReadGroupCode()
    {
        string line = reader.ReadLine();
        if (!int.TryParse(line, out groupCode))
        {
            return false;
        }
        return true;
    }

    private string DecodeLine(string line)
    {
        // Undoes the ISO-8859-1 read to recover the original bytes; a null line at end of stream
        // makes GetBytes throw.
        System.Text.Encoding enc = System.Text.Encoding.GetEncoding(28591);
        byte[] bytesData = enc.GetBytes(line);
        return TextEncodingHelper.DecodeBytes(bytesData, this.encoding, options.GetOutputSurface(), options.GetPalette(), options.IsEnabledState());
    }
}
