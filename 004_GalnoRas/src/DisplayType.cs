/// <summary>
/// Represents the CSS display property as a small value type: a private byte code from 0 to 19
/// selects one of the static instances, Revision turns the code into its keyword text, and
/// TryFromKeyword turns text back into an instance. The two formatting methods pass "display" and
/// that keyword to CssWriter.vqd, one returning a string and the other writing to a TextWriter.
/// Equality and hashing look only at the byte, so two instances with the same code are
/// interchangeable. The range predicates group the codes, so the order of the fields below carries
/// meaning.
/// </summary>
internal struct DisplayType : IVersionedItem, ITextSerializer, System.IEquatable<IVersionedItem>, System.IEquatable<DisplayType>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly byte _value;

	public const string Name = "display";

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType Inline = new DisplayType(0);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType None = new DisplayType(1);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType Block = new DisplayType(2);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType ListItem = new DisplayType(3);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType InlineBlock = new DisplayType(4);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType InlineTable = new DisplayType(5);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType Table = new DisplayType(6);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType TableCaption = new DisplayType(7);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType TableCell = new DisplayType(8);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType TableColumn = new DisplayType(9);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType TableColumnGroup = new DisplayType(10);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType TableFooterGroup = new DisplayType(11);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType TableHeaderGroup = new DisplayType(12);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType TableRow = new DisplayType(13);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType TableRowGroup = new DisplayType(14);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType LayoutBreak = new DisplayType(15);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType InlineFlex = new DisplayType(16);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType Inherit = new DisplayType(17);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType Initial = new DisplayType(18);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly DisplayType Unset = new DisplayType(19);

	/// <summary>
	/// Private, so outside code cannot make an instance with a code beyond the static fields, which
	/// keeps Revision's default branch unreachable for them.
	/// </summary>
	private DisplayType(byte value)
	{
		_value = value;
	}

	public string Version()
	{
		return "display";
	}

	public bool IsDeprecated()
	{
		return false;
	}

	public ValueKind Origin()
	{
		return ValueKind.Keyword;
	}

	public bool HashKey()
	{
		// True only for code 0, which is Inline.
		return this._value == 0;
	}

	public bool IsBlockLevel()
	{
		// Covers codes 0 through 3: Inline, None, Block and ListItem.
		return this._value <= 3;
	}

	public bool IsInlineBlock()
	{
		return this._value == 4;
	}

	public bool IsTablePart()
	{
		// Covers codes 5 through 14, from InlineTable to TableRowGroup; the strict lower bound
		// leaves InlineBlock (4) out.
		return this._value > 4 && this._value <= 14;
	}

	public bool IsFlexContainer()
	{
		// Covers codes 15 and 16, which are LayoutBreak and InlineFlex.
		return this._value > 14 && this._value <= 16;
	}

	public bool IsStable()
	{
		// Covers codes 17 to 19: Inherit, Initial and Unset.
		return this._value >= 17 && this._value <= 19;
	}

	public string Revision()
	{
		// Maps each code to its keyword; for example, LayoutBreak (15) yields "flex". A code
		// outside 0 to 19 throws InvalidOperationException, and that exception also escapes both
		// formatting overloads.
		switch (this._value)
		{
		case 0:
			return "inline";
		case 1:
			return "none";
		case 2:
			return "block";
		case 3:
			return "list-item";
		case 4:
			return "inline-block";
		case 5:
			return "inline-table";
		case 6:
			return "table";
		case 7:
			return "table-caption";
		case 8:
			return "table-cell";
		case 9:
			return "table-column";
		case 10:
			return "table-column-group";
		case 11:
			return "table-footer-group";
		case 12:
			return "table-header-group";
		case 13:
			return "table-row";
		case 14:
			return "table-row-group";
		case 15:
			return "flex";
		case 16:
			return "inline-flex";
		case 17:
			return "inherit";
		case 18:
			return "initial";
		case 19:
			return "unset";
		default:
			throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this._value));
		}
	}

	public string __n8d0bb5cffad157a9be152011(FormatOptions options)
	{
		// Passes the property name and Revision's keyword to CssWriter.vqd and returns the
		// resulting text; the overload below sends the same pair to a writer instead.
		return CssWriter.vqd("display", Revision(), options);
	}

	public void __n8d0bb5cffad157a9be152011(FormatOptions options, System.IO.TextWriter writer)
	{
		CssWriter.vqd("display", Revision(), options, writer);
	}

	public bool Equals(DisplayType other)
	{
		return this._value == other._value;
	}

	bool System.IEquatable<IVersionedItem>.Equals(IVersionedItem other)
	{
		// Boxing through object routes the call to Equals(object), so null or any IVersionedItem
		// that is not a DisplayType compares unequal.
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (!(obj is DisplayType))
		{
			return false;
		}
		return Equals((DisplayType)obj);
	}

	public override int GetHashCode()
	{
		// The hash comes from the byte alone, which keeps it consistent with Equals.
		return this._value.GetHashCode();
	}

	public static bool operator ==(DisplayType left, DisplayType right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(DisplayType left, DisplayType right)
	{
		return !left.Equals(right);
	}

	public static DisplayType? TryFromKeyword(string keyword)
	{
		// Each comparison is ordinal and ignores case, so "BLOCK" gives Block; a null keyword
		// matches no branch and falls through to null.
		if ("inline".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return Inline;
		}
		if ("none".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return None;
		}
		if ("block".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return Block;
		}
		if ("list-item".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return ListItem;
		}
		if ("inline-block".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return InlineBlock;
		}
		if ("inline-table".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return InlineTable;
		}
		if ("table".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return Table;
		}
		if ("table-caption".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return TableCaption;
		}
		if ("table-cell".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return TableCell;
		}
		if ("table-column".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return TableColumn;
		}
		if ("table-column-group".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return TableColumnGroup;
		}
		if ("table-footer-group".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return TableFooterGroup;
		}
		if ("table-header-group".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return TableHeaderGroup;
		}
		if ("table-row".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return TableRow;
		}
		if ("table-row-group".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return TableRowGroup;
		}
		// The keyword "flex" maps to LayoutBreak (code 15), the reverse of what Revision produces
		// for that code.
		if ("flex".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return LayoutBreak;
		}
		if ("inline-flex".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return InlineFlex;
		}
		// Any keyword not matched above returns null rather than throwing.
		return null;
	}
}
