/*
 * Holds a 20-byte color-balance block. The block is nine big-endian signed 16-bit values, for
 * shadow, midtone and highlight on three color axes, followed by a luminosity flag byte and one
 * padding byte. The byte-array constructor decodes that layout, and ReadFields writes the
 * signature followed by the same 20 bytes in the same order. Setters keep each value within
 * -100..100, while values decoded from bytes are stored unchecked.
 */
using System;
using SelneNo;

[ConfigurationAttribute(FormatKind.Psd)]
[LabelAttribute]
internal sealed class ColorBalanceBlock : BinaryRecordBase
{
    [SerializedAttribute]
    private short shadowCyanRed;
    [SerializedAttribute]
    private short shadowMagentaGreen;
    [SerializedAttribute]
    private short shadowYellowBlue;
    [SerializedAttribute]
    private short midtoneCyanRed;
    [SerializedAttribute]
    private short midtoneMagentaGreen;
    [SerializedAttribute]
    private short midtoneYellowBlue;
    [SerializedAttribute]
    private short highlightCyanRed;
    [SerializedAttribute]
    private short highlightMagentaGreen;
    [SerializedAttribute]
    private short highlightYellowBlue;
    [SerializedAttribute]
    private bool preserveLuminosity;

    [DefaultConstructorAttribute]
    public ColorBalanceBlock()
    {
        // The default payload is 20 zero bytes, the length the parsing constructor demands, and
        // all fields stay at zero and false.
        Payload = new byte[20];
    }

    internal ColorBalanceBlock(byte[] bytes)
    {
        // A null array leaves Payload unset and every field at its default instead of throwing.
        if (bytes == null)
        {
            return;
        }
        // The layout is 9 × 2 bytes of values, 1 flag byte and 1 padding byte, which makes exactly
        // 20 bytes; any other length is rejected.
        if (bytes.Length != 20)
        {
            throw new PsdFormatException2("value");
        }
        Payload = bytes;
        shadowCyanRed = BigEndianConverter.ReadBigEndianInt16(bytes, 0);
        shadowMagentaGreen = BigEndianConverter.ReadBigEndianInt16(bytes, 2);
        shadowYellowBlue = BigEndianConverter.ReadBigEndianInt16(bytes, 4);
        midtoneCyanRed = BigEndianConverter.ReadBigEndianInt16(bytes, 6);
        midtoneMagentaGreen = BigEndianConverter.ReadBigEndianInt16(bytes, 8);
        midtoneYellowBlue = BigEndianConverter.ReadBigEndianInt16(bytes, 10);
        highlightCyanRed = BigEndianConverter.ReadBigEndianInt16(bytes, 12);
        highlightMagentaGreen = BigEndianConverter.ReadBigEndianInt16(bytes, 14);
        highlightYellowBlue = BigEndianConverter.ReadBigEndianInt16(bytes, 16);
        // Any nonzero byte at offset 18 reads as true. Byte 19 is never read.
        preserveLuminosity = Convert.ToBoolean(bytes[18]);
    }

    public bool GetPreserveLuminosity()
    {
        return preserveLuminosity;
    }

    public void SetPreserveLuminosity(bool value)
    {
        preserveLuminosity = value;
    }

    public short GetShadowCyanRed()
    {
        return shadowCyanRed;
    }

    /// <summary>
    /// Each setter throws for values below -100 or above 100 and leaves the field unchanged; for
    /// example, 101 throws and -100 is stored. Getters do no check, so values that came from the
    /// byte constructor are returned as read, even when outside that range.
    /// </summary>
    public void SetShadowCyanRed(short value)
    {
        if (value < -100 || value > 100)
        {
            throw new ArgumentOutOfRangeException("Brightness");
        }
        shadowCyanRed = value;
    }

    public short GetShadowMagentaGreen()
    {
        return shadowMagentaGreen;
    }

    public void SetShadowMagentaGreen(short value)
    {
        if (value < -100 || value > 100)
        {
            throw new ArgumentOutOfRangeException("Contrast");
        }
        shadowMagentaGreen = value;
    }

    public short GetShadowYellowBlue()
    {
        return shadowYellowBlue;
    }

    public void SetShadowYellowBlue(short value)
    {
        if (value < -100 || value > 100)
        {
            throw new ArgumentOutOfRangeException("Hue");
        }
        shadowYellowBlue = value;
    }

    public short GetMidtoneCyanRed()
    {
        return midtoneCyanRed;
    }

    public void SetMidtoneCyanRed(short value)
    {
        if (value < -100 || value > 100)
        {
            throw new ArgumentOutOfRangeException("Saturation");
        }
        midtoneCyanRed = value;
    }

    public short GetMidtoneMagentaGreen()
    {
        return midtoneMagentaGreen;
    }

    public void SetMidtoneMagentaGreen(short value)
    {
        if (value < -100 || value > 100)
        {
            throw new ArgumentOutOfRangeException("ShadowHighlight");
        }
        midtoneMagentaGreen = value;
    }

    public short GetMidtoneYellowBlue()
    {
        return midtoneYellowBlue;
    }

    public void SetMidtoneYellowBlue(short value)
    {
        if (value < -100 || value > 100)
        {
            throw new ArgumentOutOfRangeException("Vibrance");
        }
        midtoneYellowBlue = value;
    }

    public short GetHighlightCyanRed()
    {
        return highlightCyanRed;
    }

    public void SetHighlightCyanRed(short value)
    {
        if (value < -100 || value > 100)
        {
            throw new ArgumentOutOfRangeException("BlackWhite");
        }
        highlightCyanRed = value;
    }

    public short GetHighlightMagentaGreen()
    {
        return highlightMagentaGreen;
    }

    public void SetHighlightMagentaGreen(short value)
    {
        if (value < -100 || value > 100)
        {
            throw new ArgumentOutOfRangeException("Temperature");
        }
        highlightMagentaGreen = value;
    }

    public short GetHighlightYellowBlue()
    {
        return highlightYellowBlue;
    }

    public void SetHighlightYellowBlue(short value)
    {
        if (value < -100 || value > 100)
        {
            throw new ArgumentOutOfRangeException("Tint");
        }
        highlightYellowBlue = value;
    }

    /// <summary>
    /// GetVersion, GetFlags and GetReserved return fixed constants that do not depend on any field
    /// value.
    /// </summary>
    public override int GetVersion()
    {
        return 1651273315;
    }

    public override int GetFlags()
    {
        return 20;
    }

    public override int GetReserved()
    {
        return 1;
    }

    public override void ReadFields(StreamContainer output, int baseStreamOffset)
    {
        // The signature is written first, then the fields follow at the same offsets the byte
        // constructor reads them from, so a block written here parses back to the same values.
        WriteSignature(output);
        output.Write(BigEndianConverter.GetBytesBigEndianInt16(shadowCyanRed));
        output.Write(BigEndianConverter.GetBytesBigEndianInt16(shadowMagentaGreen));
        output.Write(BigEndianConverter.GetBytesBigEndianInt16(shadowYellowBlue));
        output.Write(BigEndianConverter.GetBytesBigEndianInt16(midtoneCyanRed));
        output.Write(BigEndianConverter.GetBytesBigEndianInt16(midtoneMagentaGreen));
        output.Write(BigEndianConverter.GetBytesBigEndianInt16(midtoneYellowBlue));
        output.Write(BigEndianConverter.GetBytesBigEndianInt16(highlightCyanRed));
        output.Write(BigEndianConverter.GetBytesBigEndianInt16(highlightMagentaGreen));
        output.Write(BigEndianConverter.GetBytesBigEndianInt16(highlightYellowBlue));
        // The flag is written as a single 0 or 1 byte and then a zero padding byte, which brings
        // the data after the signature back to 20 bytes.
        output.WriteByte(Convert.ToByte(preserveLuminosity));
        output.WriteByte(0);
    }
}
