/*
 * Holds a color adjustment whose color is kept as three float components, with a density and a
 * preserve-luminosity flag, in a 20-byte big-endian body. The byte-array constructor parses such a
 * body, and the parameterless one serves JSON deserialization of the opted-in properties. GetColor
 * and SetColor convert between the stored components and RGB through ColorConverter, always with
 * the D50 white point. WriteBody writes Version first, then the components, density and flag, and
 * pads the result.
 */
using System;
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class ColorRecord : ColorAdjustment
{
    private short colorSpace;
    private float colorX;
    private float colorY;
    private float colorZ;

    [JsonConstructor]
    public ColorRecord()
    {
        // Zero-filled buffer of the same 20 bytes the byte-array constructor demands, so Data has
        // a valid size before JSON sets the properties.
        Data = new byte[20];
    }

    public ColorRecord(byte[] data)
    {
        // Any other length is rejected before parsing, so the reads below, the last covering bytes
        // 18 and 19, stay inside the array.
        if (data.Length != 20)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312978492) + GetType()?.ToString() + StringDecoder.DecodeString(312887024));
        }

        Data = data;
        // Bytes 0 and 1 are skipped, which is where WriteBody puts Version. Each float takes four
        // bytes, so X, Y and Z start at 2, 6 and 10, and Density at 14.
        ColorX = ByteOrderConverter.ReadSingleBigEndian(data, 2);
        ColorY = ByteOrderConverter.ReadSingleBigEndian(data, 6);
        ColorZ = ByteOrderConverter.ReadSingleBigEndian(data, 10);
        Density = ByteOrderConverter.ReadInt32BigEndian(data, 14);
        // Any nonzero 16-bit value at offset 18 becomes true.
        PreserveLuminosity = Convert.ToBoolean(ByteOrderConverter.ReadInt16BigEndian(Data, 18));
    }

    [JsonProperty]
    public short ColorSpace
    {
        get { return colorSpace; }
        private set { colorSpace = value; }
    }

    [JsonProperty]
    public float ColorX
    {
        get { return colorX; }
        set { colorX = value; }
    }

    [JsonProperty]
    public float ColorY
    {
        get { return colorY; }
        set { colorY = value; }
    }

    [JsonProperty]
    public float ColorZ
    {
        get { return colorZ; }
        set { colorZ = value; }
    }

    public override short Version
    {
        get { return 3; }
    }

    public override int GetSecondCode()
    {
        return 1885890156;
    }

    public override int GetFourthCode()
    {
        return 4;
    }

    public override int GetThirdCode()
    {
        // Equals the fixed body length checked by the byte-array constructor.
        return 20;
    }

    public override Color GetColor()
    {
        byte red, green, blue;
        ColorConverter.PelviliaToRgb(ColorX, ColorY, ColorZ, out red, out green, out blue, WhitePoint.D50);
        return Color.FromArgb(red, green, blue);
    }

    public override void SetColor(Color color)
    {
        double x, y, z;
        ColorConverter.RgbToPelvilia(color.R, color.G, color.B, out x, out y, out z, WhitePoint.D50);
        // The converter yields doubles, and each is narrowed to float, so an RGB to component to
        // RGB round trip can lose precision.
        ColorX = Convert.ToSingle(x);
        ColorY = Convert.ToSingle(y);
        ColorZ = Convert.ToSingle(z);
    }

    public override void WriteBody(StreamContainer container, int index)
    {
        WriteDefaultHeader(container);
        // Taken after the default header, so padding is computed from the start of the body.
        long start = container.Position;
        container.Write(ByteOrderConverter.Int16ToBigEndianBytes(Version));
        container.Write(ByteOrderConverter.FloatToBigEndianBytes(ColorX));
        container.Write(ByteOrderConverter.FloatToBigEndianBytes(ColorY));
        container.Write(ByteOrderConverter.FloatToBigEndianBytes(ColorZ));
        container.Write(ByteOrderConverter.Int32ToBigEndianBytes(Density));
        byte[] luminosity = new byte[] { Convert.ToByte(PreserveLuminosity) };
        container.Write(luminosity);
        PaddingHelper.PadStream(container, start);
    }
}
