/*
 * Holds a fill color and its color mode as a binary record, defaulting to white in RGB. It
 * serializes them as a big-endian mode word followed by the color's encoding for that mode.
 */
using ZenviNor;

/// <summary>
/// Stores a fill color together with its color mode.
/// </summary>
[StringValue]
internal sealed class ColorBlock : BinaryRecord
{
    private Color fillColor = Color.White;

    private ColorMode7 colorMode = ColorMode7.RGB;

    public ColorBlock()
    {
        set_Level(1010);
        SetColorMode(ColorMode7.RGB);
        SetFillColor(Color.White);
    }

    public override int GetBodyLength() => 10;

    public Color GetFillColor() { return fillColor; }
    public void SetFillColor(Color value) { fillColor = value; }

    public override int GetFlags() => 5;

    internal ColorMode7 GetColorMode() { return colorMode; }
    internal void SetColorMode(ColorMode7 value) { colorMode = value; }

    protected override void WriteData(StreamContainer stream)
    {
        // The mode goes first as two big-endian bytes, and the same mode then decides how the
        // color is encoded.
        stream.Write(BigEndianConverter.UInt16ToBigEndianBytes((ushort)GetColorMode()));
        stream.Write(ColorDecoder.EncodeColor(GetColorMode(), GetFillColor()));
    }
}
