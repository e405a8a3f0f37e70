/*
 * An abstract source that stores its channel source and a value read from it. It sets Label only
 * when acrb() returns true, and subclasses must implement ApplyTo.
 */
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;

internal abstract partial class ImageSourceBase5
{
    protected ChannelSource Host;
    protected string Label;
    private readonly int sourceValue;

    [OverrideRequired(true)]
    public abstract void ApplyTo(PixelRegion region);

    protected ImageSourceBase5(ChannelSource source)
    {
        this.Host = source;
        this.sourceValue = source.qvv();
        // When acrb() is false, Label stays null.
        if (this.acrb())
        {
            this.Label = this.__na4586e72f59cc6f212802fc1();
        }
    }
}
