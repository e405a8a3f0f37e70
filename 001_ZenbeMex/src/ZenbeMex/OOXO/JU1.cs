using ZenbeMex;
using ZenbeMex.Tables;

namespace ZenbeMex.OOXO;

/// <summary>
/// Represents TopPadding attribute.
/// </summary>
internal sealed class JU1 : dUw
{
    internal JU1()
        : base(YFP.O(-237442519))
    {
    }

    /// <summary>
    /// Reads supported TopPadding attribute for Table.
    /// </summary>
    internal override void YUAiFB(AUw attribute, Table table)
    {
        double padding;
        // Padding is applied only when the attribute value parses; otherwise the table keeps its
        // current top padding.
        if (dUw.v(attribute.I(), out padding))
            table.TopPadding = padding;
    }

    /// <summary>
    /// Reads supported TopPadding attribute for CellFormat.
    /// </summary>
    internal override void YUAiFm(AUw attribute, CellFormat cellFormat)
    {
        double padding;
        // An unparsable value leaves the cell's existing top padding unchanged.
        if (dUw.v(attribute.I(), out padding))
            cellFormat.TopPadding = padding;
    }
}
