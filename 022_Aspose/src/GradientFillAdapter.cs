/// <summary>
/// Links gradient fill settings to a layer's descriptor structure. The structure overload reads the
/// descriptor into settings. Any change event raised by the settings, through the handler
/// registered with amjg, writes them back into the descriptor through the parameterless Apply.
/// </summary>
internal sealed class GradientFillAdapter : LayerFillVisitor
{
    private Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure descriptor;
    private Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientFillSettings settings;
    public GradientFillAdapter()
    {
        settings = new Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientFillSettings();
        // Registers the change handler so that edits to the default settings flow back into the
        // descriptor.
        settings.amjg(new System.EventHandler(OnSettingsChanged));
    }

    public override Aspose.PSD.FileFormats.Psd.Layers.FillSettings.BaseFillSettings GetFillSettings()
    {
        return settings;
    }

    public override void Apply(Aspose.PSD.FileFormats.Psd.Layers.FillSettings.BaseFillSettings fillSettings)
    {
        // Rejects null and any fill type other than gradient before the cast.
        if (fillSettings == null || !(fillSettings is Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientFillSettings))
        {
            throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageArgumentException(StringTable.DecodeString(2109609028));
        }

        settings = (Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientFillSettings)fillSettings;
        // The replacement settings object needs its own handler, or its later edits would not
        // reach the descriptor.
        settings.amjg(new System.EventHandler(OnSettingsChanged));
    }

    public override void Apply(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure structure)
    {
        descriptor = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure)structure;
        // The mapper gets the current settings and returns the ones to keep, which replace the
        // field.
        settings = FillSettingsMapper.ApplyGradientDescriptor(descriptor, settings);
    }

    public override void Apply()
    {
        // Writes into whichever descriptor the structure overload last stored; before that call
        // the field is null.
        FillSettingsSerializer.UpdateGradientFillDescriptor(settings, descriptor);
    }

    private void OnSettingsChanged(object sender, System.EventArgs e)
    {
        ((LayerFillVisitor)this).Apply();
    }
}
