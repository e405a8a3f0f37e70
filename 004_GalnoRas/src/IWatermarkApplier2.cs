/// <summary>
/// Strongly typed watermark applier for one pair of watermark and content-part types, extending the
/// untyped base applier.
/// </summary>
internal interface IWatermarkApplier2<TWatermark, TPart> : IWatermarkApplierBase
    where TWatermark : GalnoRas.Watermark.Watermark
    where TPart : GalnoRas.Watermark.Contents.ContentPart
{
    void Apply(TWatermark watermark, TPart part, SettingsCollection settings);
}
