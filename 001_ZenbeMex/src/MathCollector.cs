//----------------------------------------------------------------------

internal sealed partial class MathCollector
{
    private MathState state;
    private int firstIndex;
    private int lastIndex;
    private int depth;
    private readonly bool allowUseOfFallbackFonts;
    private readonly SeriesCollection<ZenbeMex.Math.OfficeMath> items;
    /// <summary>
    /// The document is stored for every instance, whatever the fallback flag.
    /// </summary>
    private readonly ZenbeMex.DocumentBase document;

    internal MathCollector(bool allowUseOfFallbackFonts, ZenbeMex.DocumentBase document)
    {
        this.document = document;
        this.allowUseOfFallbackFonts = allowUseOfFallbackFonts;
        // Items is created only when fallback fonts are allowed; otherwise this readonly field
        // stays null, as this constructor assigns it nowhere else.
        if (this.allowUseOfFallbackFonts)
        {
            this.items = new SeriesCollection<ZenbeMex.Math.OfficeMath>();
        }
    }
}
