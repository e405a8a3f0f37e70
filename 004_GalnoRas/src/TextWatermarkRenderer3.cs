/// <summary>
/// Applies a text watermark to an image frame by passing it to the frame image's ScanWatermark;
/// ApplyTo casts both of its arguments, so any other watermark or part type throws
/// InvalidCastException.
/// </summary>
internal sealed class TextWatermarkRenderer3 : IWatermarkApplier2<GalnoRas.Watermark.Watermarks.TextWatermark, GalnoRas.Watermark.Contents.Image.ImageFrame>, IWatermarkApplierBase
{
    public void Apply(GalnoRas.Watermark.Watermarks.TextWatermark watermark, GalnoRas.Watermark.Contents.Image.ImageFrame frame, SettingsCollection settings)
    {
        frame.GetImage().ScanWatermark(watermark);
    }

    public void ApplyTo(GalnoRas.Watermark.Watermark watermark, GalnoRas.Watermark.Contents.ContentPart part, SettingsCollection settings)
    {
        Apply((GalnoRas.Watermark.Watermarks.TextWatermark)watermark, (GalnoRas.Watermark.Contents.Image.ImageFrame)part, settings);
    }
}
