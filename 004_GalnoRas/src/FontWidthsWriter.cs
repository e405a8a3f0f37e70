/// <summary>
/// Writes a font's /FirstChar, /LastChar and /Widths entries from the standard character range. It
/// reports itself inactive, treats every code as supported, and leaves the range, values and
/// default-option calls with empty bodies.
/// </summary>
internal sealed class FontWidthsWriter : GlyphMapperBase
{
    internal override bool IsActive
    {
        get { return false; }
    }

    internal override void SetRange(int first, int last)
    {
    }

    internal override void SetValues(int first, int[] values)
    {
    }

    internal override void ApplyOptions(PdfWriter writer)
    {
        writer.WriteNumber("/FirstChar", StandardCharRange.GetFirstChar());
        writer.WriteNumber("/LastChar", StandardCharRange.GetLastChar());
        writer.WriteValue("/Widths", FormatMappedRange(StandardCharRange.GetFirstChar(), StandardCharRange.GetLastChar()));
    }

    protected override bool IsSupported(int code)
    {
        return true;
    }

    internal override void ApplyDefaultOptions(PdfWriter writer)
    {
    }
}
