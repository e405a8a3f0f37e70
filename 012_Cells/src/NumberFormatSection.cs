/*
 * Holds a row and column pair, each with a flag that makes it shift by parser offsets. The pair
 * can be linked through next to a second section that forms the end of a range. Rebind turns the
 * section into an encoded operand expression through OperandEncoder. The parse methods delegate to
 * that result, so each parse rebinds against the parser's current offsets. A modifier, merged by
 * ElementAt and cleared by Simplify, is carried onto the rebound expression and written in front
 * of the text form.
 */
using System;
using System.Text;

internal sealed class NumberFormatSection : ExpressionNode4
{
    /// <summary>
    /// Starts at zero, and zero means no modifier, so Rebind and AppendTo skip applying it.
    /// </summary>
    private int modifier;

    internal CalendarInfo calendar;

    internal int integerPlaces;

    internal bool hasIntegerGrouping;

    internal bool hasFractionGrouping;

    internal int fractionPlaces;

    internal NumberFormatSection next;

    internal NumberFormatSection(CalendarInfo calendar, int integerPlaces, bool hasIntegerGrouping, int fractionPlaces, bool hasFractionGrouping)
    {
        this.calendar = calendar;
        this.integerPlaces = integerPlaces;
        this.fractionPlaces = fractionPlaces;
        this.hasIntegerGrouping = hasIntegerGrouping;
        this.hasFractionGrouping = hasFractionGrouping;
    }

    /// <summary>
    /// Reports one kind code for a lone section and another once next links an end corner.
    /// </summary>
    public override byte ValueKind()
    {
        return (byte)(next == null ? 36 : 37);
    }

    public override int Width()
    {
        return modifier;
    }

    /// <summary>
    /// A zero argument leaves modifier untouched; any other value is merged in through BitOps2.xxi,
    /// and the same instance is returned.
    /// </summary>
    public override Expression2 ElementAt(int value)
    {
        if (value != 0)
        {
            modifier = BitOps2.xxi(modifier, value);
        }
        return this;
    }

    public override Expression2 Simplify()
    {
        modifier = 0;
        return this;
    }

    public override CellFlags ValueType()
    {
        return CellFlags.Reference;
    }

    /// <summary>
    /// Offsets are added only to coordinates whose flag is set, and a row of 1048576 or a column of
    /// 16384 is never offset. Example: integerPlaces 3 with its flag set and parser.bkye 2 give row
    /// 5; with fractionPlaces 16384, only the row is encoded, via EncodeBaseOperand(5, true).
    /// </summary>
    public override Expression2 Rebind(char[] formula, FormulaParser parser)
    {
        int row = integerPlaces;
        if (hasIntegerGrouping)
        {
            if (row != 1048576)
            {
                row += parser.bkye;
            }
        }
        int column = fractionPlaces;
        if (hasFractionGrouping)
        {
            if (column != 16384)
            {
                column += parser.bkyf;
            }
        }
        // A row of 1048576 is checked first, so it selects the column-only encoding even when the
        // column is also 16384.
        long start = 0L;
        if (row == 1048576)
        {
            start = OperandEncoder.EncodeOffsetOperand(column, hasFractionGrouping);
        }
        else if (column == 16384)
        {
            start = OperandEncoder.EncodeBaseOperand(row, hasIntegerGrouping);
        }
        else
        {
            start = OperandEncoder.EncodeIndexedOperand(row, hasIntegerGrouping, column, hasFractionGrouping);
        }
        Expression2 single;
        if (next == null)
        {
            single = ((calendar == null) ? OperandEncoder.CreateImmediateOperand(start) : OperandEncoder.CreateBaseOffsetOperand(calendar, start));
            if (modifier != 0)
            {
                single = single.ElementAt(modifier);
            }
            return single;
        }
        // The end corner is shifted with the same whole-row and whole-column checks the start
        // corner gets.
        int endRow = next.integerPlaces;
        if (next.hasIntegerGrouping && endRow != 1048576)
        {
            endRow += parser.bkye;
        }
        int endColumn = next.fractionPlaces;
        if (next.hasFractionGrouping && endColumn != 16384)
        {
            endColumn += parser.bkyf;
        }
        // The end corner always takes the indexed encoding, while the start may use a
        // single-coordinate form.
        long end = OperandEncoder.EncodeIndexedOperand(endRow, next.hasIntegerGrouping, endColumn, next.hasFractionGrouping);
        Expression2 range = ((calendar == null) ? OperandEncoder.CreatePairOperand(start, end) : OperandEncoder.CreateIndexedPairOperand(calendar, start, end));
        if (modifier != 0)
        {
            range = range.ElementAt(modifier);
        }
        return range;
    }

    public override Expression2 ParseWithContext(char[] formula, FormulaParser parser, ByteWriter2 writer)
    {
        // Returns this rather than the rebound expression, so callers keep holding the section
        // while the operand does the writing.
        Rebind(formula, parser).ParseWithContext(formula, parser, writer);
        return this;
    }

    public override Expression2 ParseLenient(char[] formula, FormulaParser parser, ByteWriter2 writer)
    {
        Rebind(formula, parser).ParseLenient(formula, parser, writer);
        return this;
    }

    public override Cell2 ParseSimple(char[] formula, FormulaParser parser)
    {
        return Rebind(formula, parser).ParseSimple(formula, parser);
    }

    /// <summary>
    /// Ignores formula and parser, so the text uses the stored, unshifted coordinates.
    /// </summary>
    public override void AppendToWithContext(char[] formula, FormulaParser parser, StringBuilder builder)
    {
        AppendTo(builder);
    }

    /// <summary>
    /// Example: integerPlaces 3 and fractionPlaces 5 with no modifier append r3,5|; the next
    /// section is not written.
    /// </summary>
    public override void AppendTo(StringBuilder builder)
    {
        if (modifier != 0)
        {
            BitOps2.xxh(modifier, builder);
        }
        builder.Append("r");
        builder.Append(integerPlaces);
        builder.Append(',');
        builder.Append(fractionPlaces);
        builder.Append('|');
    }
}
