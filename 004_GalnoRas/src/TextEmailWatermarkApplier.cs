/// <summary>
/// ApplyTo casts the general watermark and part to a text watermark and email content and forwards
/// them to Apply, which always throws NotSupportedException. A part of another type fails the cast
/// first.
/// </summary>
internal sealed class TextEmailWatermarkApplier : IWatermarkApplier2<GalnoRas.Watermark.Watermarks.TextWatermark, GalnoRas.Watermark.Contents.Email.EmailContent>, IWatermarkApplierBase {
    public void Apply(GalnoRas.Watermark.Watermarks.TextWatermark watermark, GalnoRas.Watermark.Contents.Email.EmailContent content, SettingsCollection settings) {
        throw new System.NotSupportedException();
    }
    public void ApplyTo(GalnoRas.Watermark.Watermark watermark, GalnoRas.Watermark.Contents.ContentPart part, SettingsCollection settings) {
        Apply((GalnoRas.Watermark.Watermarks.TextWatermark)watermark, (GalnoRas.Watermark.Contents.Email.EmailContent)part, settings);
    }
}
