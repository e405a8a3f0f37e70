/*
 * Placed bounds that also remember the table layout they came from; bounds and scale go to
 * PlacedBounds, and the layout cannot change after construction.
 */
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Templates;

internal sealed class LayoutCell : PlacedBounds
{
    //table layout
    TemplateTableLayout layout;
    public LayoutCell(TemplateTableLayout tableLayout, Rectangle bounds, double scale) : base(bounds,scale)
    {
        SetLayout(tableLayout);
    }
    public TemplateTableLayout GetLayout()
    {
        return layout;
    }
    private void SetLayout(TemplateTableLayout value)
    {
        layout=value;
    }
}
