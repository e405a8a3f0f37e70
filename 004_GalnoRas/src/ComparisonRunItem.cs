/*
 * Represents one text run in a comparison, holding its text, change type, a list of style changes
 * and a font wrapped in ComparisonFont as Target. Label is always "Run", and Value returns the run
 * text.
 */
using Aspose.Cells;
using Aspose.Cells.Charts;
using GalnoRas.Comparison.Options;

internal sealed class ComparisonRunItem : BoxMetrics
{
    #region Constructors

    internal ComparisonRunItem(FontBase element, string charText, ChangeType changeType)
    {
        Target = element;
        ItemName = charText;
        ChangeType = changeType;
        StyleChanges = new System.Collections.Generic.List<GalnoRas.Comparison.Result.StyleChangeInfo>();
        // Target is replaced by a ComparisonFont that wraps the element's Aspose font; if
        // GetAsposeObject does not return an Aspose.Cells.Font, the `as` cast passes null.
        Target = new GalnoRas.Comparison.Cells.Style.ComparisonFont(element.GetAsposeObject() as Aspose.Cells.Font);
    }

    internal ComparisonRunItem(string charText)
    {
        // With no source element, the font comes from a new default style created by CellsFactory.
        var factory = new CellsFactory();
        var aspStyle = factory.CreateStyle();
        Target = new GalnoRas.Comparison.Cells.Style.ComparisonFont(aspStyle.Font);
        ItemName = charText;
        StyleChanges = new System.Collections.Generic.List<GalnoRas.Comparison.Result.StyleChangeInfo>();
    }

    #endregion

    #region Properties
    internal sealed override string ItemName
    {
        get { return itemName; }
        set { itemName = value; }
    }

    /// <summary>
    /// Neither constructor sets Index, so it stays 0 until set.
    /// </summary>
    internal override int Index
    {
        get { return index; }
        set { index = value; }
    }

    internal sealed override IShapeStyle Target
    {
        get { return target; }
        set { target = value; }
    }

    internal override GalnoRas.Comparison.Result.Rectangle Bounds
    {
        get { return bounds; }
        set { bounds = value; }
    }

    internal override string Label
    {
        get { return "Run"; }
    }

    internal override object Value()
    {
        return ItemName;
    }
    #endregion

    #region Fields

    private string itemName;//Text of the Run
    private int index;
    private IShapeStyle target;
    private GalnoRas.Comparison.Result.Rectangle bounds;

    #endregion
}
