/// <summary>
/// A PSD image resource with id 1010 that stores one color and its color model, and serializes to
/// JSON only through the opted-in Color and ColorSpace properties. New instances start as white in
/// RGB. Its content is a big-endian 16-bit color-space code followed by ColorSpaceCodec's encoding
/// of the color, with a fixed reported size of 10 and a minimal version of 5.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
[Tag]
internal sealed class ColorSettings : PsdResource
{
    private SelneNo.Color color;

    private ColorModel2 colorSpace;

    [Newtonsoft.Json.JsonConstructorAttribute]
    public ColorSettings()
    {
        SetId(1010);
        this.ColorSpace = ColorModel2.RGB;
        this.Color = SelneNo.Color.White;
    }

    public override int GetDataSize()
    {
        return 10;
    }

    [Newtonsoft.Json.JsonPropertyAttribute]
    public SelneNo.Color Color
    {
        get { return this.color; }
        set { this.color = value; }
    }

    public override int GetMinimalVersion()
    {
        return 5;
    }

    [Newtonsoft.Json.JsonPropertyAttribute]
    internal ColorModel2 ColorSpace
    {
        get { return this.colorSpace; }
        set { this.colorSpace = value; }
    }

    protected override void WriteContent(SelneNo.StreamContainer writer)
    {
        writer.Write(ByteOrderConverter.UInt16ToBigEndianBytes((ushort) this.ColorSpace));
        writer.Write(ColorSpaceCodec.EncodeColor(this.ColorSpace, this.Color));
    }
}
