/// <summary>
/// Holds a fill color with a descriptor name and class id, and writes them as one signature-tagged
/// block whose body is a descriptor with a single color entry. GetFlags predicts the body size from
/// the same pieces ReadFields writes, so the two must change together.
/// </summary>
[ConfigurationAttribute(FormatKind.Psd)]
[LabelAttribute]
internal sealed class ColorResourceBlock : AbstractTagBlock
{
    [SerializedAttribute]
    private PrefixedValue classId;

    [SerializedAttribute]
    private string descriptorName;

    private SelneNo.Color fillColor;

    [DefaultConstructorAttribute]
    public ColorResourceBlock()
    {
        descriptorName = StringTable.GetString(1523033245);
        classId = new PrefixedValue(StringTable.GetString(1522930163));
    }

    internal ColorResourceBlock(SelneNo.Color color) : this()
    {
        FillColor = color;
    }

    [SerializedAttribute]
    public SelneNo.Color FillColor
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
    public override int GetSignature()
    {
        return 943868237;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetVersion()
    {
        return 1399800687;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFlags()
    {
        // Sizes in write order: 4 for the leading 16, 4 plus 2 per character for the name, the
        // class id, 4 for the item count, then the color record. A 5-character name contributes 4
        // + 10.
        return 4 + (4 + (descriptorName.Length * 2)) + classId.GetSize() + 4 + PsdDescriptorWriter.CreateColorRecord(FillColor, GetColorMode()).GetMinPayloadSize();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetReserved()
    {
        return 6;
    }

    /// <summary>
    /// Without an owner the color record is built for RGB.
    /// </summary>
    internal SelneNo.FileFormats.Psd.ColorModes GetColorMode()
    {
        if (Owner == null)
        {
            return SelneNo.FileFormats.Psd.ColorModes.Rgb;
        }

        return Owner.GetColorMode();
    }

    public override void ReadFields(SelneNo.StreamContainer stream, int options)
    {
        WriteSignature(stream);
        // Padding is measured from this position, taken after the signature.
        long start = stream.Position;
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(16));
        PsdStrings.WriteUnicodeString(stream, descriptorName);
        classId.WriteTo(stream);
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(1));
        PsdDescriptorWriter.CreateColorRecord(FillColor, GetColorMode()).WriteRecord(stream);
        Alignment.PadToAlignment(stream, start);
    }

    internal void SetContent(string name, PrefixedValue value)
    {
        descriptorName = name;
        classId = value;
    }
}
