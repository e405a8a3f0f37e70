/*
 * Abstract cell-style contract for IShapeStyle: background and foreground colors, plus a
 * System.Drawing color and an Aspose.Cells CellBorderType for each of six border edges (top,
 * bottom, left, right and both diagonals).
 */
using System.Drawing;
using Aspose.Cells;
using Aspose.Cells.Drawing;

internal abstract class CellStyleBase : IShapeStyle
{
    internal abstract Color BackgroundColor { get; set; }

    internal abstract Color ForegroundColor { get; set; }

    /// <summary>
    /// The result is typed as object, so callers must cast it to the concrete library type before
    /// using it.
    /// </summary>
    internal abstract object GetAsposeObject();
    
    internal abstract Color BottomBorderColor { get; set; }

    internal abstract Color TopBorderColor { get; set; }

    internal abstract Color LeftBorderColor { get; set; }

    internal abstract Color RightBorderColor { get; set; }

    internal abstract Color DiagonalUpBorderColor { get; set; }

    internal abstract Color DiagonalDownBorderColor { get; set; }

    /// <summary>
    /// Each edge has a color property above and a style property here, and each can be set on its
    /// own.
    /// </summary>
    internal abstract CellBorderType BottomBorderStyle { get; set; }

    internal abstract CellBorderType TopBorderStyle { get; set; }

    internal abstract CellBorderType LeftBorderStyle { get; set; }

    internal abstract CellBorderType RightBorderStyle { get; set; }

    internal abstract CellBorderType DiagonalUpBorderStyle { get; set; }

    internal abstract CellBorderType DiagonalDownBorderStyle { get; set; }

}
