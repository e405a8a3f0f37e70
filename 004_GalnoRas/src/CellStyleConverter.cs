/*
 * Turns a table cell's formatting into a CSS declaration block, and adds a shared "clear" rule to
 * a style sheet. CreateCellStyle reads cell.CellFormat in a fixed order: shading, borders,
 * diagonal borders, preferred width, padding, vertical alignment and text orientation. Each of
 * these steps adds its own declarations to one new block. The padding step calls AdjustPadding,
 * which subtracts half of each side's border width. The nested CellRange and ColumnSlice structs
 * check a coordinate span and a 1-based number in their constructors, and print themselves for
 * display; ColumnSlice instances are ordered by their serial number alone.
 */
using System;
using ZenbeMex.Tables;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal static partial class CellStyleConverter
{
    /// <summary>
    /// Returns a new div with class "clear" on every call. A ".clear { clear: both }" rule is added
    /// to the style sheet only when GetRuleSet finds none for that selector, so repeated calls
    /// leave a single rule.
    /// </summary>
    private static DivElement2 CreateClearElement(StyleSheet styleSheet)
    {
        DivElement2 element = new DivElement2();
        element.GetContext().GetClassList().Add("clear");
        SelectorList2 selector = SelectorList2.FromSimpleSelector(new ClassName("clear"));
        StyleEntry entry = styleSheet.GetRuleSet(selector, false);
        if (entry != null)
        {
            return element;
        }
        CssDeclarationBlock declarations = new CssDeclarationBlock(ClearValue2.Both);
        entry = new StyleEntry(selector, declarations);
        styleSheet.Add(entry);
        return element;
    }

    internal static CssDeclarationBlock CreateCellStyle(Cell cell)
    {
        CssDeclarationBlock style = new CssDeclarationBlock();
        ZenbeMex.Shading shadingSetForBackground = cell.CellFormat.Shading;
        // A texture other than None or Nil is a pattern and goes to ConvertShading. Otherwise a
        // non-empty background pattern color becomes a plain background color. With neither, no
        // background declaration comes from shading.
        if (shadingSetForBackground.Texture != ZenbeMex.TextureIndex.TextureNone && shadingSetForBackground.Texture != ZenbeMex.TextureIndex.TextureNil)
        {
            WordCssConverter.ConvertShading(shadingSetForBackground, style);
        }
        else if (!shadingSetForBackground.BackgroundPatternColor.IsEmpty)
        {
            style.Add(BackgroundColorValue.FromColor(ArgbColor.FromSystemColor(cell.CellFormat.Shading.BackgroundPatternColor)));
        }
        BorderConverter.AddBorderDeclarations(cell.CellFormat.Borders, style);
        ZenbeMex.Border diagonalUp = cell.CellFormat.Borders[ZenbeMex.BorderType.DiagonalUp];
        ZenbeMex.Border diagonalDown = cell.CellFormat.Borders[ZenbeMex.BorderType.DiagonalDown];
        // A diagonal is drawn only when its border exists and is visible.
        bool hasDiagonalUp = diagonalUp != null && diagonalUp.IsVisible;
        bool hasDiagonalDown = diagonalDown != null && diagonalDown.IsVisible;
        CssDeclaration2 background = null;
        // With both diagonals, two layered gradients each draw a black band from 49.5% to 50.5%
        // over transparent, and together they form an X. The band at a gradient's midpoint runs
        // across the gradient's direction, so "to right top" draws a line from top-left to
        // bottom-right. A single diagonal uses an opaque white gradient with a black band from 50%
        // to 51%.
        if (hasDiagonalUp && hasDiagonalDown)
        {
            background = new CssDeclaration2("background", "linear-gradient(to right bottom, transparent 49.5%, black 49.5%, black 50.5%, transparent 50.5%), linear-gradient(to right top, transparent 49.5%, black 49.5%, black 50.5%, transparent 50.5%)");
        }
        else if (hasDiagonalDown && !hasDiagonalUp)
        {
            background = new CssDeclaration2("background", "linear-gradient(to right top, #ffffff 0%,#ffffff 49.9%,#000000 50%,#000000 51%,#ffffff 51.1%,#ffffff 100%)");
        }
        else if (hasDiagonalUp && !hasDiagonalDown)
        {
            background = new CssDeclaration2("background", "linear-gradient(to right bottom, #ffffff 0%,#ffffff 49.9%,#000000 50%,#000000 51%,#ffffff 51.1%,#ffffff 100%)");
        }
        if (background != null)
        {
            style.Add(background);
        }
        PreferredWidthType preferredWidthType = cell.CellFormat.PreferredWidth.Type;
        CssLength6 tableCellWidthType;
        if (preferredWidthType == PreferredWidthType.Percent)
        {
            tableCellWidthType = CssLength6.FromLength(Length.FromValueWithUnit(cell.CellFormat.PreferredWidth.Value, Length.Unit.Percent));
        }
        else if (preferredWidthType == PreferredWidthType.Points)
        {
            // A width in points excludes the left and right padding. For example, a preferred
            // width of 100 pt with 5 pt of padding on each side gives 90 pt. A percent width
            // passes through unchanged, and every other width type becomes Auto.
            tableCellWidthType = CssLength6.FromLength(Length.FromValueWithUnit(cell.CellFormat.PreferredWidth.Value - cell.CellFormat.LeftPadding - cell.CellFormat.RightPadding, Length.Unit.Pt));
        }
        else
        {
            tableCellWidthType = CssLength6.Auto;
        }
        // The width is added only when it is not the default value.
        if (!tableCellWidthType.IsDefault())
        {
            style.Add(tableCellWidthType);
        }
        // Each side's padding is reduced by half of that side's border width, and all four sides
        // go into one padding declaration.
        PaddingStyle index = PaddingStyle.FromLength(Length.FromValueWithUnit(AdjustPadding(cell.CellFormat.TopPadding, cell.CellFormat.Borders.Top), Length.Unit.Pt));
        CssPropertyValue2 rightIndex = CssPropertyValue2.FromLength(Length.FromValueWithUnit(AdjustPadding(cell.CellFormat.RightPadding, cell.CellFormat.Borders.Right), Length.Unit.Pt));
        BottomPaddingFactory bottomIndex = BottomPaddingFactory.FromLength(Length.FromValueWithUnit(AdjustPadding(cell.CellFormat.BottomPadding, cell.CellFormat.Borders.Bottom), Length.Unit.Pt));
        PaddingLeftValue leftIndex = PaddingLeftValue.FromLength(Length.FromValueWithUnit(AdjustPadding(cell.CellFormat.LeftPadding, cell.CellFormat.Borders.Left), Length.Unit.Pt));
        Padding3 item = new Padding3(index, rightIndex, bottomIndex, leftIndex);
        style.Add(item);
        // Vertical alignments other than Bottom, Center and Top add no vertical-align declaration.
        switch (cell.CellFormat.VerticalAlignment)
        {
        case CellVerticalAlignment.Bottom:
            style.Add(VerticalAlign.Bottom);
            break;
        case CellVerticalAlignment.Center:
            style.Add(VerticalAlign.Middle);
            break;
        case CellVerticalAlignment.Top:
            style.Add(VerticalAlign.Top);
            break;
        }
        ZenbeMex.TextOrientation textOrientation = cell.CellFormat.Orientation;
        // Only Downward and Upward orientations add a writing mode; every other orientation leaves
        // the default flow.
        switch (textOrientation)
        {
        case ZenbeMex.TextOrientation.Downward:
            style.Add(WritingMode.VerticalRl);
            break;
        case ZenbeMex.TextOrientation.Upward:
            style.Add(WritingMode.SidewaysLr);
            break;
        }
        return style;
    }

    /// <summary>
    /// Halves the border width so the border and padding together keep close to the original inset.
    /// For example, 4 pt of padding with a 3 pt border gives 4 - 1.5 = 2.5. Padding of 1 pt with
    /// the same border would give -0.5, which is clamped to 0.
    /// </summary>
    private static double AdjustPadding(double padding, ZenbeMex.Border border)
    {
        double result = padding - BorderConverter.GetBorderWidthPt(border) / 2.0;
        if (result < 0.0)
        {
            return 0.0;
        }
        return result;
    }

    private partial struct CellRange
    {
        private readonly double _start;

        private readonly double _end;

        private readonly ushort _rowNumber;

        private readonly ushort _cellNumber;

        private readonly Cell _cell;

        internal CellRange(double start, double end, ushort rowNumber, int cellNumber, Cell cell)
        {
            // The checks run in order, so a negative cellNumber throws ArgumentException before
            // the null-cell check. A cellNumber of 0 gets past that first check and fails later
            // with ArgumentOutOfRangeException.
            if (start >= end)
            {
                throw new ArgumentException("Start coordinate should be strictly lesser then end coordinate");
            }
            if (cellNumber < 0)
            {
                throw new ArgumentException("Cell number cannot be negative", "cellNumber");
            }
            if (cell == null)
            {
                throw new ArgumentNullException("cell", "Internal error - Input element cannot be NULL");
            }
            if (rowNumber < 1)
            {
                throw new ArgumentOutOfRangeException("rowNumber", rowNumber, string.Format("{0} number is 1-based", "Row"));
            }
            if (cellNumber < 1)
            {
                throw new ArgumentOutOfRangeException("cellNumber", cellNumber, string.Format("{0} number is 1-based", "Cell"));
            }
            _start = start;
            _end = end;
            _rowNumber = rowNumber;
            _cellNumber = (ushort)cellNumber;
            _cell = cell;
        }

        public override string ToString()
        {
            string format = "R{0}C{1}: {2} - {3} = {4}{5}";
            // Produces text of the form "R{row}C{cell}: start - end = Length()", with " fake"
            // appended when IsFake() returns true.
            return string.Format(format, _rowNumber, _cellNumber, _start, _end, Length(), IsFake() ? " fake" : string.Empty);
        }
    }

    private partial struct ColumnSlice : IComparable<ColumnSlice>
    {
        private readonly double _yCoordinateOfRowStart;

        private readonly double _yCoordinateOfRowEnd;

        /// <summary>
        /// Holds the 1-based serial number, kept within 1..255 by the constructor so it fits a
        /// byte.
        /// </summary>
        private readonly byte _serialNumber;

        internal ColumnSlice(double rowStart, double rowEnd, int rowNumber)
        {
            // Both coordinates must be non-negative and form a non-empty span with start strictly
            // less than end. The number is range-checked before the byte cast, so that cast cannot
            // wrap.
            if (rowStart < 0.0)
            {
                throw new ArgumentOutOfRangeException("start", "Internal error - The current index out of range");
            }
            if (rowEnd < 0.0)
            {
                throw new ArgumentOutOfRangeException("end", "Internal error - The current index out of range");
            }
            if (rowStart >= rowEnd)
            {
                throw new ArgumentException(string.Format("Start coordinate '{0}' should be strictly lesser then end coordinate '{1}' (Col number = {2})", rowStart, rowEnd, rowNumber));
            }
            if (rowNumber < 1 || rowNumber > 255)
            {
                throw new ArgumentOutOfRangeException("colNumber", rowNumber, "Serial column number should be 1-based and cannot exceed 255");
            }
            _yCoordinateOfRowStart = rowStart;
            _yCoordinateOfRowEnd = rowEnd;
            _serialNumber = (byte)rowNumber;
        }

        public int CompareTo(ColumnSlice other)
        {
            // Ordering uses only the serial number and ignores the coordinates, so two slices with
            // the same number compare as equal.
            return _serialNumber.CompareTo(other._serialNumber);
        }

        public override string ToString()
        {
            return string.Format("{0}: {1} - {2} = {3}", _serialNumber, _yCoordinateOfRowStart, _yCoordinateOfRowEnd, Length());
        }
    }
}
