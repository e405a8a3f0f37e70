/*
 * Converts each CSS display value to text from StringTable and back. TryParse lowercases its input
 * and compares it with ToString of each KnownValues entry, so both methods depend on the same
 * table strings.
 */
using System;
using Aspose.Css.Model.Type;

/// <summary>
/// Converts CSS display values to and from their text form.
/// </summary>
internal sealed class DisplayTypeConverter : EnumConverterBase<Display>
{
    /// <summary>
    /// Lists the values TryParse can recognise, tried in this order. Each has a case in ToString,
    /// so the default branch there is never reached from TryParse. A value missing here cannot be
    /// parsed even if ToString handles it.
    /// </summary>
    private static readonly Display[] KnownValues =
    {
        Display.Inline,
        Display.Block,
        Display.ListItem,
        Display.InlineBlock,
        Display.RunIn,
        Display.Compact,
        Display.Table,
        Display.InlineTable,
        Display.TableRowGroup,
        Display.TableHeaderGroup,
        Display.TableFooterGroup,
        Display.TableRow,
        Display.TableColumnGroup,
        Display.TableColumn,
        Display.TableCell,
        Display.TableCaption,
        Display.Ruby,
        Display.RubyBase,
        Display.RubyText,
        Display.RubyBaseGroup,
        Display.RubyTextGroup,
        Display.Grid,
        Display.InlineGrid,
        Display.None
    };

    public DisplayTypeConverter()
    {
    }

    public override string ToString(Display value)
    {
        // Returns the StringTable entry for the value. Any unlisted value, including a number cast
        // to Display, throws ArgumentException.
        switch (value)
        {
            case Display.Inline:
                return StringTable.GetString(1522925787);
            case Display.Block:
                return StringTable.GetString(1522925774);
            case Display.ListItem:
                return StringTable.GetString(1522925746);
            case Display.InlineBlock:
                return StringTable.GetString(1522925730);
            case Display.RunIn:
                return StringTable.GetString(1522925727);
            case Display.Compact:
                return StringTable.GetString(1522925698);
            case Display.Table:
                return StringTable.GetString(1522926448);
            case Display.InlineTable:
                return StringTable.GetString(1522926436);
            case Display.TableRowGroup:
                return StringTable.GetString(1522926417);
            case Display.TableHeaderGroup:
                return StringTable.GetString(1522926415);
            case Display.TableFooterGroup:
                return StringTable.GetString(1522926374);
            case Display.TableRow:
                return StringTable.GetString(1522926361);
            case Display.TableColumnGroup:
                return StringTable.GetString(1522926345);
            case Display.TableColumn:
                return StringTable.GetString(1522926560);
            case Display.TableCell:
                return StringTable.GetString(1522926557);
            case Display.TableCaption:
                return StringTable.GetString(1522926540);
            case Display.Ruby:
                return StringTable.GetString(1522926520);
            case Display.RubyBase:
                return StringTable.GetString(1522926509);
            case Display.RubyText:
                return StringTable.GetString(1522926493);
            case Display.RubyBaseGroup:
                return StringTable.GetString(1522926477);
            case Display.RubyTextGroup:
                return StringTable.GetString(1522926203);
            case Display.Grid:
                return StringTable.GetString(1522926161);
            case Display.InlineGrid:
                return StringTable.GetString(1522926170);
            case Display.None:
                return StringTable.GetString(1522926715);
            default:
                throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string text, out Display value)
    {
        // Lowercasing makes the input case irrelevant, but the input then matches only table
        // strings that are themselves lowercase. A null text throws NullReferenceException here.
        string name = text.ToLowerInvariant();

        // This is a linear search that calls ToString once per candidate, so a miss costs 24
        // lookups.
        foreach (Display candidate in KnownValues)
        {
            if (name == ToString(candidate))
            {
                value = candidate;
                return true;
            }
        }

        // Unmatched text throws ArgumentException. The method only ever returns true, so a caller
        // detects failure by catching the exception.
        throw new ArgumentException(StringTable.GetString(1522928160));
    }
}
