/*
 * Extends the JPEG save options with custom marker headers and a colour profile, each held as a
 * plain get/set value.
 */
using Aspose.PSD.ImageOptions;

internal sealed class ExtendedJpegOptions : JpegOptions
{
    private LayerBlendHeader[] customMarkers;
    private ColorProfile colorProfile;

    public ExtendedJpegOptions()
    {
    }

    /// <summary>
    /// Both added fields stay null here, even when source is itself an ExtendedJpegOptions.
    /// </summary>
    public ExtendedJpegOptions(JpegOptions source) : base(source)
    {
    }

    public LayerBlendHeader[] GetCustomMarkers()
    {
        return this.customMarkers;
    }

    public void SetCustomMarkers(LayerBlendHeader[] value)
    {
        this.customMarkers = value;
    }

    public ColorProfile GetColorProfile()
    {
        return this.colorProfile;
    }

    public void SetColorProfile(ColorProfile value)
    {
        this.colorProfile = value;
    }
}
