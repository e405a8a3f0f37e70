/*
 * Exposes a layer's solid color fill through a ColorFillSettings created in the constructor, which
 * Color, GetColorFillSettings and FillSettings all return. Apply(OSTypeStructure) keeps the
 * descriptor and loads the settings from it, and Update writes the settings back into that same
 * descriptor. Apply(OSTypeStructure) therefore has to run before Update.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

/// <summary>
/// Provides object that contains information about the fill of the layer with some color.
/// </summary>
internal sealed class ColorFillHolder : LayerFillVisitor
{
    private DescriptorStructure descriptor;
    private ColorFillSettings settings;

    public ColorFillHolder()
    {
        settings = new ColorFillSettings();
    }

    /// <summary>
    /// Gets the fill color.
    /// </summary>
    public Color Color
    {
        get { return settings.Color; }
        internal set { settings.Color = value; }
    }

    public ColorFillSettings GetColorFillSettings()
    {
        return settings;
    }

    public override BaseFillSettings FillSettings
    {
        get { return settings; }
    }

    public override void Apply(BaseFillSettings value)
    {
        // Null, or any settings other than ColorFillSettings, throws PsdImageArgumentException.
        if (value == null || !(value is ColorFillSettings))
        {
            throw new PsdImageArgumentException(StringTable.DecodeString(2109609252));
        }
    }

    public override void Apply(OSTypeStructure ostype)
    {
        // The cast throws InvalidCastException for any structure that is not a
        // DescriptorStructure.
        descriptor = (DescriptorStructure) ostype;
        settings.amjl(ostype);
    }

    public override void Update()
    {
        FillSettingsSerializer.UpdateColorFillDescriptor(settings, descriptor);
    }
}
