/*
 * Holds one color and writes it as a descriptor body: the default header, a fixed 16, the Unicode
 * class name, the class id, a count of 1, then the color converted for the header's color mode,
 * padded from the length mark. GetThirdCode computes the size of this same layout, so the two must
 * change together.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Psd;
using Newtonsoft.Json;

/// <summary>
/// Object Color
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class ColorDescriptor : SerializedEntryBase
{
    [JsonProperty]
    private ClassIdentifier classId;
    [JsonProperty]
    private string className;
    /// <summary>
    /// Not opted into JSON itself; the Color property carries it.
    /// </summary>
    private Color colorValue;

    [JsonConstructor]
    public ColorDescriptor()
    {
        className = "Clr ";
        this.classId = new ClassIdentifier("rgbC");
    }

    internal ColorDescriptor(Color color)
        : this()
    {
        this.Color = color;
    }

    [JsonProperty]
    public Color Color
    {
        get { return this.colorValue;}
        set { this.colorValue = value;}
    }

    public override int GetFirstCode()
    {
        return 943868237;
    }

    public override int GetSecondCode()
    {
        return 1399800687;
    }

    public override int GetThirdCode()
    {
        // With the default name "Clr " (4 characters, so 8 bytes) this is 4 + 4 + 8 = 16, plus the
        // class id's length, 4 for the count, and the component's alignment.
        int result =
            4 + // version
            4 + this.className.Length * 2 + // className
            this.classId.GetTotalLength() + // class id
            4 +
            PsdDescriptorConverter.ToDescriptor(this.Color, this.GetColorMode()).GetAlignment(); // component

        return result;
    }

    public override int GetFourthCode()
    {
        return 6;
    }

    internal ColorModes GetColorMode()
    {
        // Without a header the color is treated as RGB.
        return this.Header == null ? ColorModes.Rgb : this.Header.GetColorMode();
    }

    public override void WriteBody(StreamContainer stream, int length)
    {
        WriteDefaultHeader(stream);

        // Padding at the end is measured from this position.
        long lengthChunk = stream.Position;
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(16));

        PsdIoHelpers.WriteSwappedUnicodeString(stream, this.className);
        this.classId.WriteTo(stream);

        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(1));

        PsdDescriptorConverter.ToDescriptor(this.Color, this.GetColorMode()).Load(stream);

        PaddingHelper.PadStream(stream, lengthChunk);
    }

    /// <summary>
    /// Replacing the name or the class id changes the size that GetThirdCode reports.
    /// </summary>
    internal void Assign(string value, ClassIdentifier record)
    {
        this.className = value;
        this.classId = record;
    }
}
