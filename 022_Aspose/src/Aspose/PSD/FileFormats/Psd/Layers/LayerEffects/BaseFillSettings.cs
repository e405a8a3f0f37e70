/*
 * Abstract base for fill settings; each subclass reports its fill kind through FillType.
 */
namespace Aspose.PSD.FileFormats.Psd.Layers.LayerEffects
{
    public abstract class BaseFillSettings
    {
        public abstract FillType FillType { get; }
    }
}
