using SelneNo;

/// <summary>
/// Represents a solid color fill.
/// </summary>
[Tag]
internal sealed class SolidColorFill : FillDescriptor, IColoredElement, IFillable
{
    private SelneNo.Color color;

    private ClassDefinition descriptor;

    /// <summary>
    /// Gets or sets value of <see cref="SelneNo.Color"/> value.
    /// </summary>
    public SelneNo.Color Color 
    {
        get
            {
                SolidColorFill v = this;
                return v.color;
            }
        set
        {
            // Changed is raised only for an actual change; assigning the same color is silent.
            if (color != value)
            {
                color = value;
                this.RaiseChanged();
            }
        }
    }

    public override FillKind FillType
    {
        get
        {
            return FillKind.Color;
        }
    }

    internal void UpdateChannelColors()
    {
        // Requires LoadColorFrom to have set descriptor. Writes R, G and B into the first three
        // numeric entries of the matching color object, in that order, or its single gray entry.
        foreach (KeyedStreamBlock item in descriptor.GetStructures())
        {
            if (item.GetKeyName().aqqd() == StringDecoder.DecodeString(312975246))
            {
                PsdDescriptorConverter.WriteColorDescriptor((ClassDefinition)item, Color);
            }
        }
    }
    internal void LoadColorFrom(KeyedStreamBlock val)
    {
        // The descriptor is kept so UpdateChannelColors writes back into the same object. If
        // several entries match, the last one sets the color.
        this.descriptor = (ClassDefinition)val;
        foreach (KeyedStreamBlock item in this.descriptor.GetStructures())
        {
            if (item.GetKeyName().aqqd() == StringDecoder.DecodeString(312975246))
            {
                ClassDefinition colorObj = (ClassDefinition)item;
                this.color = PsdDescriptorConverter.ToColor(colorObj);
            }
        }
    }
}
