/// <summary>
/// Value type for the four HTML link targets _self, _blank, _parent and _top, each held as one byte
/// from 0 to 3 in a static instance. It prints as an attribute such as target = "_blank", compares
/// and hashes by its byte, and Parse turns text back into a target.
/// </summary>
internal struct LinkTarget : IPrintable, System.IEquatable<IPrintable>, System.IEquatable<LinkTarget>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly byte value;

	private LinkTarget(byte value)
	{
		this.value = value;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly LinkTarget SelfTarget = new LinkTarget(0);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly LinkTarget BlankTarget = new LinkTarget(1);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly LinkTarget ParentTarget = new LinkTarget(2);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly LinkTarget TopTarget = new LinkTarget(3);

	[System.Runtime.CompilerServices.SpecialName]
	public string ToText()
	{
		return "target";
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetValueText()
	{
		// Only 0 to 3 are created by the static instances; default(LinkTarget) holds 0 and so
		// reads as _self.
		switch (value)
		{
		case 0:
			return "_self";
		case 1:
			return "_blank";
		case 2:
			return "_parent";
		case 3:
			return "_top";
		default:
			throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
		}
	}

	public void WriteTo(QuoteType2 quote, System.IO.TextWriter writer)
	{
		writer.Write(ToText());
		writer.Write(" = ");
		// The quote's underlying number is written as a character, e.g. a value of 34 prints a
		// double quote.
		writer.Write((char)quote);
		writer.Write(GetValueText());
		writer.Write((char)quote);
	}

	public string ToText(QuoteType2 quote)
	{
		// Builds the same text as WriteTo; {1} is used on both sides, e.g. target = '_top' when
		// the quote's number is that of an apostrophe.
		return string.Format("{0} = {1}{2}{1}", ToText(), (char)quote, GetValueText());
	}

	public static explicit operator byte(LinkTarget target)
	{
		return target.value;
	}

	public bool Equals(LinkTarget other)
	{
		return value == other.value;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (obj is LinkTarget)
		{
			return Equals((LinkTarget)obj);
		}
		return false;
	}

	bool System.IEquatable<IPrintable>.Equals(IPrintable other)
	{
		if (other is LinkTarget)
		{
			// Unboxes the interface value back to the struct; only another LinkTarget can compare
			// equal.
			return Equals((LinkTarget)(object)other);
		}
		return false;
	}

	public override int GetHashCode()
	{
		return value.GetHashCode();
	}

	public static bool operator ==(LinkTarget left, LinkTarget right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(LinkTarget left, LinkTarget right)
	{
		return !left.Equals(right);
	}

	public static System.Nullable<LinkTarget> Parse(string text)
	{
		// Blank text gives null; otherwise the trimmed text is matched case-insensitively, so "
		// _BLANK " yields BlankTarget, and any unknown word also gives null.
		if (TextDirectionHelper.IsWhiteSpaceOnly(text))
		{
			return null;
		}
		string trimmed = text.Trim();
		if ("_self".Equals(trimmed, System.StringComparison.OrdinalIgnoreCase))
		{
			return SelfTarget;
		}
		if ("_blank".Equals(trimmed, System.StringComparison.OrdinalIgnoreCase))
		{
			return BlankTarget;
		}
		if ("_parent".Equals(trimmed, System.StringComparison.OrdinalIgnoreCase))
		{
			return ParentTarget;
		}
		if ("_top".Equals(trimmed, System.StringComparison.OrdinalIgnoreCase))
		{
			return TopTarget;
		}
		return null;
	}
}
