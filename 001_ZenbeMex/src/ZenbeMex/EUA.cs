/*
 * Applies one padding value from a markdown element to one side of a table cell format, choosing
 * the side by comparing the name from e() with four YFP.O strings.
 */
namespace ZenbeMex;

/// <summary>
/// Set table cell padding (inner margins).
/// </summary>
internal class EUA : PUA
{
    internal EUA(string attrName) : base(attrName)
    {
    }

    internal override void cUAiFm(TUw markdownElement, ZenbeMex.Tables.CellFormat cellFormat)
    {
        double padding;
        // If PUA.v returns false, the method returns before any side is set, so the cell keeps its
        // existing padding.
        if (!PUA.v(markdownElement.I(), out padding))
        {
            return;
        }

        string attrName = e();
        // Only the first matching name sets a side; a name that matches none of the four leaves
        // the format unchanged.
        if (attrName == YFP.O(-746429854))
        {
            cellFormat.TopPadding = padding;
        }
        else if (attrName == YFP.O(-746429814))
        {
            cellFormat.RightPadding = padding;
        }
        else if (attrName == YFP.O(-746429766))
        {
            cellFormat.BottomPadding = padding;
        }
        else if (attrName == YFP.O(-746429805))
        {
            cellFormat.LeftPadding = padding;
        }
    }
}
