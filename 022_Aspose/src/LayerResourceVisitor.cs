/*
 * Visitor with one abstract callback for OS type structures and one for fill settings.
 */
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal abstract class LayerResourceVisitor
{
    public abstract void Visit(OSTypeStructure structure);

    public abstract void Visit(BaseFillSettings fillSettings);
}
