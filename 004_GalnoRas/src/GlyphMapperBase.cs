/// <summary>
/// Builds bracketed width arrays for a range of one-byte character codes of a font. Subclasses
/// decide which glyph indices count and how ranges, values and writer options are set. For each
/// code, FormatMappedRange maps the code through CharCodeMap to a glyph index, reads that glyph's
/// advance width from the font, and scales it by the font's units per em.
/// </summary>
internal abstract class GlyphMapperBase
{
    private readonly FontDescriptor2 font;

    public FontDescriptor2 GetSource()
    {
      return this.font;
    }

    protected GlyphMapperBase(FontDescriptor2 font)
    {
      this.font = font;
    }

    /// <summary>
    /// For first 65 and last 67, this yields three scaled widths, each followed by a space, inside
    /// the brackets. When first is greater than last, it yields "[]".
    /// </summary>
    protected string FormatMappedRange(int first, int last)
    {
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      sb.Append('[');
      for (int i = first; i <= last; i++)
      {
        int width = this.GetGlyphWidth(i);
        int value = this.ScaleWidth(width);
        sb.Append(value);
        sb.Append(' ');
      }
      sb.Append(']');
      return sb.ToString();
    }

    private int GetGlyphWidth(int code)
    {
      // Codes missing from CharCodeMap, and glyph indices the subclass rejects, contribute a width
      // of 0 rather than being skipped, so each position in the array still matches its code.
      if (!CharCodeMap.Contains((byte)code))
      {
        return 0;
      }
      int pos = CharCodeMap.GetGlyphIndex((byte)code);
      if (!this.IsSupported(pos))
      {
        return 0;
      }
      return this.font.GetGlyphMap().GetGlyph(pos).GetAdvanceWidth();
    }

    private int ScaleWidth(int width)
    {
      return FontDescriptorSource.ScaleToUnits(width, this.font.GetUnitsPerEm());
    }

    internal abstract bool IsActive();

    internal abstract void SetRange(int first, int last);

    internal abstract void SetValues(int first, int[] values);

    [MarkerAttribute2(true)]
    internal abstract void ApplyOptions(PdfWriter writer);

    protected abstract bool IsSupported(int glyphIndex);

    [MarkerAttribute2(true)]
    internal abstract void ApplyDefaultOptions(PdfWriter writer);
}
