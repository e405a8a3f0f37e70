/*
 * Holds the pattern fill settings of a fill layer and keeps them in step with a descriptor
 * structure. Apply(OSTypeStructure) stores the descriptor and maps it onto the settings, and
 * ApplyDescriptor writes the current settings back into that descriptor. ApplyDescriptor therefore
 * relies on the descriptor stored by Apply(OSTypeStructure).
 */
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

/// <summary>
/// Represents the pattern fill layer.
/// </summary>
internal sealed class PatternFillLayer : LayerFillVisitor
{
    /// <summary>
    /// The pattern fill settings.
    /// </summary>
    private PatternFillSettings fillSettings;

    /// <summary>
    /// This stays null until Apply(OSTypeStructure) stores a descriptor.
    /// </summary>
    private DescriptorStructure descriptor;

    /// <summary>
    /// Initializes a new instance of the <see cref="PatternFillLayer"/> class.
    /// </summary>
    public PatternFillLayer()
    {
        this.fillSettings = new PatternFillSettings();
        this.fillSettings.PointType = StringTable.DecodeString(2109610285);
    }

    public override void ApplyDescriptor()
    {
        FillSettingsSerializer.UpdatePatternFillDescriptor(this.fillSettings, this.descriptor);
    }

    public override BaseFillSettings GetFillSettings()
    {
        return this.fillSettings;
    }

    public override void Apply(BaseFillSettings value)
    {
        if (value == null || !(value is PatternFillSettings))
        {
            // Null settings and settings of any other fill type are rejected, and the current
            // settings are left unchanged.
            throw new PsdImageArgumentException(StringTable.DecodeString(2109664176));
        }

        this.fillSettings = (PatternFillSettings)value;
    }

    public override void Apply(OSTypeStructure value)
    {
        // The cast throws InvalidCastException if the value is not a DescriptorStructure, before
        // any state changes.
        this.descriptor = (DescriptorStructure)value;
        this.fillSettings = FillSettingsMapper.ApplyPatternStructure(value, this.fillSettings);
    }
}
