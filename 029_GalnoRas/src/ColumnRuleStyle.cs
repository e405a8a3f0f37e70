/*
 * Holds a column-rule-style keyword as one byte. Codes 0 to 9 come from BorderStyle2 codes, and
 * 10, 11 and 12 are the Inherit, Initial and Unset instances. CssText turns the code back into
 * text, either as the BorderStyle2 keyword or as a fixed string for the three global values. Both
 * Serialize overloads write that text as a tag through MarkupWriter. Equality and hashing use the
 * code alone.
 */
using System;
using System.IO;

internal struct ColumnRuleStyle : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<ColumnRuleStyle>
{
	public string GetName()
	{
		return StringTable.Lookup(678574422);
	}

	public bool HasContent()
	{
		return false;
	}

	public ValueKind2 Category()
	{
		return ValueKind2.Keyword;
	}

	public bool IsShorthand()
	{
		return this.code == 0;
	}

	public bool IsCustom()
	{
		// True only for Inherit, Initial and Unset, whose codes lie above the border style range.
		return this.code > 9;
	}

	public bool IsKnown()
	{
		return this.code >= 0 && this.code <= 9;
	}

	public BorderStyle2 ToRuleStyle()
	{
		if (this.IsKnown())
		{
			return BorderStyle2.FromCode(this.code);
		}
		// Inherit, Initial and Unset have no border style, so converting them throws.
		throw new InvalidOperationException(StringTable.Lookup(678578778));
	}

	public string CssText()
	{
		if (this.code >= 0 && this.code <= 9)
		{
			return BorderStyle2.FromCode(this.code).GetKeyword();
		}
		if (this.code == 10)
		{
			return StringTable.Lookup(678468093);
		}
		if (this.code == 11)
		{
			return StringTable.Lookup(678468047);
		}
		if (this.code == 12)
		{
			return StringTable.Lookup(678467897);
		}
		// Reached only for a code above 12, which can arise only if BorderStyle2.GetCode returns
		// one.
		throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), this.code));
	}

	public string Serialize(LayoutState state)
	{
		return MarkupWriter.RenderTag(StringTable.Lookup(678574422), this.CssText(), state);
	}

	public void Serialize(LayoutState state, TextWriter tw)
	{
		MarkupWriter.WriteTag(StringTable.Lookup(678574422), this.CssText(), state, tw);
	}

	public bool Equals(ColumnRuleStyle other)
	{
		return this.code == other.code;
	}

	bool IEquatable<ITextNode>.Equals(ITextNode other)
	{
		// Because this goes through Equals(object), only another ColumnRuleStyle with the same
		// code compares equal.
		return this.Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		return obj != null && obj is ColumnRuleStyle && this.Equals((ColumnRuleStyle)obj);
	}

	public override int GetHashCode()
	{
		return this.code.GetHashCode();
	}

	public static bool operator ==(ColumnRuleStyle first, ColumnRuleStyle second)
	{
		return first.code == second.code;
	}

	public static bool operator !=(ColumnRuleStyle first, ColumnRuleStyle second)
	{
		return first.code != second.code;
	}

	private ColumnRuleStyle(byte code)
	{
		this.code = code;
	}

	public static ColumnRuleStyle FromRuleStyle(BorderStyle2 style)
	{
		return new ColumnRuleStyle(style.GetCode());
	}

	public const string Name = "column-rule-style";

	private readonly byte code;

	public static readonly ColumnRuleStyle Default = ColumnRuleStyle.FromRuleStyle(BorderStyle2.None);

	public static readonly ColumnRuleStyle Inherit = new ColumnRuleStyle(10);

	public static readonly ColumnRuleStyle Initial = new ColumnRuleStyle(11);

	public static readonly ColumnRuleStyle Unset = new ColumnRuleStyle(12);
}
