using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Represents the value of the CSS 'display' property.
/// </summary>
internal  struct DisplayMode : IValueItem,
                               ICssValue,
                               IEquatable<IValueItem>,
                               IEquatable<DisplayMode>
{
    public const string Name = "display";

    /// <summary>
    /// Index of the current value.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte _res;

    /// <summary>
    /// Only the twenty static instances below can be made. The default struct value has code 0 and
    /// so equals Inline. The predicates test code ranges: 0-3, 4, 5-14 for tables, 15-16 for flex
    /// and 17-19 for CSS-wide keywords. Renumbering or inserting a value shifts those ranges and
    /// the GetKeyword switch.
    /// </summary>
    private DisplayMode(byte val)
    { _res = val; }

    /// <summary>
    /// Inline.
    /// This value causes an element to generates one or more inline boxes.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode Inline = new DisplayMode(0);

    /// <summary>
    /// Display element.
    /// This value causes an element to not appear in the formatting structure.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode None = new DisplayMode(1);

    /// <summary>
    /// Block element.
    /// This value causes an element to generate a principal block box and to
    /// establish a block formatting context for its contents.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode Block = new DisplayMode(2);

    /// <summary>
    /// List-item element.
    /// This value causes an element to generate one principal block box and a
    /// separate marker box if 'list-style-position' is inside.
    /// When 'list-style-position' is outside, it generates a principal block
    /// box with an outside marker.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode ListItem = new DisplayMode(3);

    /// <summary>
    /// Inline-block element.
    /// This value causes an element to generate an inline-level block box that
    /// establishes a block formatting context for its contents.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode InlineBlock = new DisplayMode(4);

    /// <summary>
    /// Inline-table element.
    /// This value causes an element to generate an inline-level block box that
    /// establishes a table formatting context for its contents.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode InlineTable = new DisplayMode(5);

    /// <summary>
    /// Table element.
    /// This value causes an element to generate a principal block box and to
    /// establish a table formatting context for its contents.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode Table = new DisplayMode(6);

    /// <summary>
    /// Table caption element.
    /// This value causes an element to generate a principal table caption box
    /// and to be rendered using the table caption rendering rules.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode TableCaption = new DisplayMode(7);

    /// <summary>
    /// Table cell element.
    /// This value causes a cell of a table and behaves like 'td'.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode TableCell = new DisplayMode(8);

    /// <summary>
    /// Table column element.
    /// This value causes an element to generate no table cells but rather
    /// columnar boxes for each column to be used to set styling attributes in
    /// visual user agents.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode TableColumn = new DisplayMode(9);

    /// <summary>
    /// Table column group element.
    /// This value causes an element to generate a column group box.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode TableColumnGroup = new DisplayMode(10);

    /// <summary>
    /// Table footer group element.
    /// This value is similar to 'table-header-group'. The only difference is
    /// that user agents should put any 'table-footer-group' boxes below any
    /// 'tfoot-row' boxes and any bottom border for the table.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode TableFooterGroup = new DisplayMode(11);

    /// <summary>
    /// Table header group element.
    /// This value causes an element to generate a table header box followed by
    /// one or more row boxes.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode TableHeaderGroup = new DisplayMode(12);

    /// <summary>
    /// Table row element.
    /// This value causes an element to generate a row of table cells and behave
    /// like tr.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode TableRow = new DisplayMode(13);

    /// <summary>
    /// Table row group element.
    /// This value causes an element to generate one or more row boxes.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode TableRowGroup = new DisplayMode(14);

    /// <summary>
    /// Flex element.
    /// This value causes the element to generate a block-level flex container.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode Flex = new DisplayMode(15);

    /// <summary>
    /// Inline-flex element.
    /// This value causes the element to generate an inline-level flex
    /// container.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode InlineFlex = new DisplayMode(16);

    /// <summary>
    /// Inherited value.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode Inherit = new DisplayMode(17);

    /// <summary>
    /// Default value.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode Initial = new DisplayMode(18);

    /// <summary>
    /// Unset value.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DisplayMode Unset = new DisplayMode(19);

    #region IValueItem implementation

    public string PropertyName()
    {
        return Name;
    }

    public bool IsValid()
    {
        return false;
    }

    public CssValueKind ValueKind()
    {
        return default(CssValueKind);
    }
    #endregion

    /// <summary>
    /// Returns true if value is 'inline'.
    /// </summary>
    public bool IsInline()
    {
        var that = this;
        return that._res == 0;
    }

    /// <summary>
    /// Returns true if value is one of 'inline', 'none', 'block' or 'list-item'.
    /// </summary>
    public bool IsBlockLike()
    {
        var that = this;
        // Codes 0 through 3, so 'inline' counts here as well as 'none', 'block' and 'list-item'.
        return that._res <= 3;
    }

    /// <summary>
    /// Returns true if value is an 'InlineBlock'.
    /// </summary>
    public bool IsInlineBlock()
    {
        var that = this;
        return that._res == 4;
    }

    /// <summary>
    /// Returns true if value is one of the table values.
    /// </summary>
    public bool IsTableRelated()
    {
        var that = this;
        // Codes 5 through 14, from 'inline-table' to 'table-row-group'. 'inline-block' (4) is left
        // out.
        if (that._res <= 4) return false;
        var that_ = this;
        return that_._res <= 14;
    }

    /// <summary>
    /// Returns true if value is 'flex' or 'inline-flex'.
    /// </summary>
    public bool IsFlexBox()
    {
        var that = this;
        // Codes 15 and 16 only.
        if (that._res <= 14) return false;
        var that_ = this;
        return that_._res <= 16;
    }

    /// <summary>
    /// Returns true if value is 'inherit', 'initial' or 'unset'.
    /// </summary>
    public bool IsCssWideKeyword()
    {
        var that = this;
        // Codes 17 through 19, the top of the range the static instances use.
        if (that._res < 17) return false;
        var that_ = this;
        return that_._res <= 19;
    }

    /// <summary>
    /// Returns string representation of the current value.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public string GetKeyword()
    {
        // Each case label must match the code given to its static instance. A code with no case
        // reaches the throw below.
        switch (_res)
        {
            case 0: return "inline";
            case 1: return "none";
            case 2: return "block";
            case 3: return "list-item";
            case 4: return "inline-block";
            case 5: return "inline-table";
            case 6: return "table";
            case 7: return "table-caption";
            case 8: return "table-cell";
            case 9: return "table-column";
            case 10: return "table-column-group";
            case 11: return "table-footer-group";
            case 12: return "table-header-group";
            case 13: return "table-row";
            case 14: return "table-row-group";
            case 15: return "flex";
            case 16: return "inline-flex";
            case 17: return "inherit";
            case 18: return "initial";
            case 19: return "unset";
        }

        // Only reached for a code outside 0-19, which none of the static instances carry.
        throw new InvalidOperationException($"Unexpected value '{_res}' has occurred");
    }

    /// <summary>
    /// Returns string representation of the current value.
    /// </summary>
    /// <param name="session"></param>
    public string ToCssString(IStringAttributes session)
    {
        // For Block this produces the declaration name "display" with the value "block". The final
        // formatting is left to HtmlSerializer.
        string name = Name;
        string val = GetKeyword();
        IStringAttributes session_ = session;

        return HtmlSerializer.FormatCssDeclaration(name, val, session_);
    }

    /// <summary>
    /// Saves string representation of the current value to TextWriter.
    /// </summary>
    /// <param name="session"></param>
    /// <param name="writer"></param>
    public void WriteCss(IStringAttributes session, TextWriter writer)
    {
        string name = Name;
        string val = GetKeyword();
        IStringAttributes session_ = session;
        TextWriter storage = writer;

        // Writes the same declaration as ToCssString to the writer instead of returning it.
        HtmlSerializer.WriteCssDeclaration(name, val, session_, storage);
    }

    /// <summary>
    /// Determines whether two values are equal or not.
    /// </summary>
    public bool Equals(DisplayMode other)
    {
        var that = this;
        // Equality is by code alone, so copies of the same static value always compare equal.
        return that._res == other._res;
    }

    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        var that = this;
        // Routes through Equals(object), so only a boxed DisplayMode can match. Any other
        // IValueItem, or null, gives false.
        return that.Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj is null) return false;
        // A boxed DisplayMode is unboxed and compared by code. Any other type is unequal.
        if (obj is DisplayMode) return Equals((DisplayMode)obj);
        return false;
    }

    public override int GetHashCode()
    {
        // Hashes the code alone, matching Equals, so equal values share a hash.
        return _res.GetHashCode();
    }


    public static bool operator ==(DisplayMode left, DisplayMode right)
    {
        var that = right;
        return left.Equals(that);
    }

    public static bool operator !=(DisplayMode left, DisplayMode right)
    {
        var that = right;
        return !left.Equals(that);
    }

    /// <summary>
    /// Converts from a keyword to an instance of a Display class.
    /// </summary>
    public static DisplayMode? TryFromKeyword(string keyword)
    {
        // Matching ignores case, so "BLOCK" and "Block" both give Block. Null, empty or any
        // keyword not listed below falls through to null.
        if ("inline".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Inline;
        }

        if ("none".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return None;
        }

        if ("block".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Block;
        }

        if ("list-item".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return ListItem;
        }

        if ("inline-block".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return InlineBlock;
        }

        if ("inline-table".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return InlineTable;
        }

        if ("table".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Table;
        }

        if ("table-caption".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return TableCaption;
        }

        if ("table-cell".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return TableCell;
        }

        if ("table-column".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return TableColumn;
        }

        if ("table-column-group".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return TableColumnGroup;
        }

        if ("table-footer-group".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return TableFooterGroup;
        }

        if ("table-header-group".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return TableHeaderGroup;
        }

        if ("table-row".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return TableRow;
        }

        if ("table-row-group".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return TableRowGroup;
        }

        if ("flex".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Flex;
        }

        if ("inline-flex".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return InlineFlex;
        }
        // An unknown keyword gives null rather than an exception, so callers must check HasValue.
        return default(DisplayMode?);
    }
}
