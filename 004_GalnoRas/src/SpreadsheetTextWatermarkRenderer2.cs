/// <summary>
/// Builds an Excel header and footer formatting-code string from a text watermark's font family,
/// size, colour and style flags, followed by its text. That string is passed with the watermark and
/// worksheet to CreatePicture. The untyped ApplyTo casts its arguments and forwards them, so a
/// watermark or part of another type throws InvalidCastException.
/// </summary>
internal sealed class SpreadsheetTextWatermarkRenderer2 : SpreadsheetWatermarkBuilder, IWatermarkApplier2<GalnoRas.Watermark.Watermarks.TextWatermark, GalnoRas.Watermark.Contents.Spreadsheet.SpreadsheetWorksheet>, IWatermarkApplierBase
{
    public void ApplyTo(GalnoRas.Watermark.Watermark watermark, GalnoRas.Watermark.Contents.ContentPart part, SettingsCollection settings)
    {
        this.ApplyTo((GalnoRas.Watermark.Watermarks.TextWatermark)watermark, (GalnoRas.Watermark.Contents.Spreadsheet.SpreadsheetWorksheet)part, settings);
    }

    public void ApplyTo(GalnoRas.Watermark.Watermarks.TextWatermark watermark, GalnoRas.Watermark.Contents.Spreadsheet.SpreadsheetWorksheet worksheet, SettingsCollection settings)
    {
        var stringBuilder = new System.Text.StringBuilder();
        stringBuilder.AppendFormat("&\"{0}\"", watermark.Font.FamilyName);
        stringBuilder.AppendFormat("&{0}", watermark.Font.Size);
        stringBuilder.AppendFormat("&K{0}", (System.Object)ColorConverter.ToHexString(watermark.ForegroundColor));
        if (watermark.Font.Bold)
        {
            stringBuilder.Append("&B");
        }

        if (watermark.Font.Italic)
        {
            stringBuilder.Append("&I");
        }

        if (watermark.Font.Underline)
        {
            stringBuilder.Append("&U");
        }

        if (watermark.Font.Strikeout)
        {
            stringBuilder.Append("&S");
        }

        // Each ampersand in the text is doubled so it is printed literally instead of starting a
        // code, and null text appends nothing. For example, "A&B\r\n" ends up as "A&&B\n".
        stringBuilder.Append(watermark.Text?.Replace("&", "&&"));
        // Removes carriage returns from the whole built string, leaving only line feeds as line
        // breaks.
        stringBuilder.Replace("\r", string.Empty);
        SpreadsheetWatermarkBuilder.CreatePicture(stringBuilder.ToString(), null, watermark, worksheet);
    }
}
