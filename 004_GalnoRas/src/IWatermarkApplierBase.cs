/// <summary>
/// Applies a watermark to a content part with settings, using base watermark and part types.
/// </summary>
internal interface IWatermarkApplierBase
{
    void ApplyTo(GalnoRas.Watermark.Watermark watermark, GalnoRas.Watermark.Contents.ContentPart part, SettingsCollection settings);
}
