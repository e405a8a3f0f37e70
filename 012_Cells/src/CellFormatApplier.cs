/// <summary>
/// Holds one grid cell with a primary style and font and, when built with the five-argument
/// constructor, an alternate pair, and re-applies either pair to that cell on demand. Every public
/// call funnels into Apply, which always applies the style and applies the font only when it is not
/// null. With the three-argument constructor the alternate fields stay null, so
/// ApplyAlternateFormat then hands the cell a null style and skips the font.
/// </summary>
internal sealed class CellFormatApplier {
    private Aspose.Cells.GridDesktop.Data.GridCell cell;
    private Aspose.Cells.GridDesktop.Style primaryStyle;
    private Aspose.Cells.GridDesktop.Data.GridFont primaryFont;
    private Aspose.Cells.GridDesktop.Style alternateStyle;
    private Aspose.Cells.GridDesktop.Data.GridFont alternateFont;
    internal CellFormatApplier(Aspose.Cells.GridDesktop.Data.GridCell a, Aspose.Cells.GridDesktop.Style b, Aspose.Cells.GridDesktop.Data.GridFont e) {
        cell = a;
        primaryStyle = b;
        primaryFont = e;
    }
    internal CellFormatApplier(Aspose.Cells.GridDesktop.Data.GridCell a, Aspose.Cells.GridDesktop.Style b, Aspose.Cells.GridDesktop.Data.GridFont e, Aspose.Cells.GridDesktop.Style g, Aspose.Cells.GridDesktop.Data.GridFont r) {
        cell = a;
        primaryStyle = b;
        primaryFont = e;
        alternateStyle = g;
        alternateFont = r;
    }
    /// <summary>
    /// The style is applied first, then the font; a null font skips ApplyFont entirely.
    /// </summary>
    private void Apply(Aspose.Cells.GridDesktop.Style a, Aspose.Cells.GridDesktop.Data.GridFont b) {
        cell.ApplyStyle(a);
        if (b != null)
        {
            cell.ApplyFont(b);
        }
    }
    
    /// <summary>
    /// Applies an arbitrary pair without reading or changing the stored primary or alternate
    /// fields.
    /// </summary>
    internal void ApplyFormatting(Aspose.Cells.GridDesktop.Style a, Aspose.Cells.GridDesktop.Data.GridFont b) => Apply(a, b);
    internal void ApplyAlternateFormat() => Apply(alternateStyle, alternateFont);
    internal void ApplyPrimaryFormat() => Apply(primaryStyle, primaryFont);
}
