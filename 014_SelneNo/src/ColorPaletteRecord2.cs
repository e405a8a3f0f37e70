/*
 * A fixed-size binary record that holds one fill color and the color model used to encode it, with
 * white in RGB as the default. WriteData writes the model as a big-endian 16-bit value and then
 * the encoded color bytes.
 */
using Color = SelneNo.Color;

#nullable enable

[Configuration(FormatKind.Windows)]
[Label]
internal sealed class ColorPaletteRecord2 : BinaryRecord
{
    private Color fillColor;

    private ColorModel colorMode;

    
    [DefaultConstructor]
    public ColorPaletteRecord2()
    {
        SetFlags(1010);
        ColorMode = ColorModel.RGB;
        FillColor = Color.White;
    }

    
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDataLength()
    {
        return 10;
    }

    
    [Serialized]
    public Color FillColor
    {
        get
        {
            return fillColor;
        }
        set
        {
            fillColor = value;
        }
    }

    
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFixedLength()
    {
        return 5;
    }

    
    [Serialized]
    internal ColorModel ColorMode
    {
        get
        {
            return colorMode;
        }
        set
        {
            colorMode = value;
        }
    }

    protected override void WriteData(SelneNo.StreamContainer data)
    {
        data.Write(BigEndianConverter.GetBytesBigEndianUInt16((ushort)ColorMode));
        // ColorMode chooses how EncodeColor lays out the color, and it is written first so it
        // comes before the bytes it governs.
        data.Write(ColorCodec.EncodeColor(ColorMode, FillColor));
    }
}
