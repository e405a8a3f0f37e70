/*
 * Holds a color as three float components plus transparency and a visibility flag, and maps them
 * to and from a fixed 20-byte big-endian record. The byte-array constructor decodes the components
 * at offsets 2, 6 and 10, transparency at 14 and visibility at 18. WriteBody writes the header,
 * then the LineWeight value, the three components, transparency and a visibility byte in that
 * order, then pads the body. EntityColor and SetEntityColor convert between the stored components
 * and RGB through ColorConverter2 under D50.
 */
using System;
[StringValue]
internal sealed class LabColorEntry : ColoredObjectBase
{
    private short flags17;
    private float lightness;
    private float greenRed;
    private float blueYellow;
    /// <summary>
    /// Starts from 20 zero bytes, so every component and the transparency stay at their default of
    /// zero until set.
    /// </summary>
    public LabColorEntry()
    {
        SetData(new byte[20]);
    }
    public LabColorEntry(byte[] data)
    {
        // Any length other than exactly 20 throws FormatException, and the message includes the
        // runtime type name.
        if (data.Length != 20)
        {
            throw new FormatException(ResourceStrings2.GetString(-923666965) + GetType()?.ToString() + ResourceStrings2.GetString(-923787673));
        }
        SetData(data);
        SetLightness(BigEndianConverter.ReadSingleBigEndian(data, 2));
        SetGreenRed(BigEndianConverter.ReadSingleBigEndian(data, 6));
        SetBlueYellow(BigEndianConverter.ReadSingleBigEndian(data, 10));
        SetTransparency(BigEndianConverter.ReadInt32BigEndian(data, 14));
        // Any nonzero Int16 at offset 18 counts as visible.
        SetVisible(System.Convert.ToBoolean(BigEndianConverter.ReadInt16BigEndian(GetData(), 18)));
    }
    public short GetFlags17()
    {
        return flags17;
    }
    public float GetLightness()
    {
        return lightness;
    }
    public void SetLightness(float value)
    {
        lightness = value;
    }
    public float GetGreenRed()
    {
        return greenRed;
    }
    public void SetGreenRed(float value)
    {
        greenRed = value;
    }
    public float GetBlueYellow()
    {
        return blueYellow;
    }
    public void SetBlueYellow(float value)
    {
        blueYellow = value;
    }
    public override short LineWeight()
    {
        return 3;
    }
    public override int GetSize()
    {
        return 1885890156;
    }
    public override int GetFlags()
    {
        return 4;
    }
    public override int GetCrc()
    {
        return 20;
    }
    /// <summary>
    /// The three stored components go through the PELVILIA-to-RGB conversion under D50, and the result
    /// is built with FromArgb.
    /// </summary>
    public override ZenviNor.Color EntityColor()
    {
        byte red, green, blue;
        ColorConverter2.PelviliaToRgb(GetLightness(), GetGreenRed(), GetBlueYellow(), out red, out green, out blue, WhitePointIlluminant.D50);
        return ZenviNor.Color.FromArgb((int)red, (int)green, (int)blue);
    }
    public override void SetEntityColor(ZenviNor.Color color)
    {
        double first, second, third;
        // The RGB bytes become doubles, which are narrowed to float for storage, so an RGB round
        // trip may not give back the exact same bytes.
        ColorConverter2.RgbToPelvilia(color.R, color.G, color.B, out first, out second, out third, WhitePointIlluminant.D50);
        SetLightness(System.Convert.ToSingle(first));
        SetGreenRed(System.Convert.ToSingle(second));
        SetBlueYellow(System.Convert.ToSingle(third));
    }
    public override void WriteBody(ZenviNor.StreamContainer stream, int offset)
    {
        // The start position is taken after the header, so PadStream measures only the body
        // written below.
        WriteOwnHeader(stream);
        long start = stream.Position;
        // The body before padding is 19 bytes: 2 for the line weight, 4 for each of the three
        // components, 4 for transparency and 1 for the flag.
        stream.Write(BigEndianConverter.Int16ToBigEndianBytes(LineWeight()));
        stream.Write(BigEndianConverter.SingleToBigEndianBytes(GetLightness()));
        stream.Write(BigEndianConverter.SingleToBigEndianBytes(GetGreenRed()));
        stream.Write(BigEndianConverter.SingleToBigEndianBytes(GetBlueYellow()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetTransparency()));
        // Convert.ToByte turns the visibility flag into a single byte, 1 or 0.
        byte[] visibleFlag = new byte[]{System.Convert.ToByte(IsVisible())};
        stream.Write(visibleFlag);
        StreamPaddingHelper.PadStream(stream, start);
    }
}
