/*
 * Layer resource visitor that holds a descriptor structure and color fill settings. The
 * constructor creates fresh ColorFillSettings and leaves the descriptor unset.
 */
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources
.TypeToolInfoStructures;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;

#pragma warning disable 108

internal sealed class ColorFillLayerData : LayerResourceVisitor
{
    DescriptorStructure descriptor;

    ColorFillSettings fillSettings;

    public ColorFillLayerData()
    {
        fillSettings = new ColorFillSettings();
    }
}

#pragma warning restore 108
