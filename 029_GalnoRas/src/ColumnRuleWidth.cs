/*
 * Immutable column-rule-width value that holds either a named width or a general length-or-keyword
 * value, and renders itself as a tag through MarkupWriter. A nonzero keywordIndex selects a named
 * width and leaves value at a fixed filler. Zero defers every length and keyword question to
 * value. Equality and hashing combine both fields, so instances compare by content rather than by
 * identity.
 */
using System;
using System.IO;

internal struct ColumnRuleWidth : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<ColumnRuleWidth>
{
	public const string Name = "column-rule-width";

	/// <summary>
	/// 0 means value is in force. 1, 2 and 3 select the three named widths that GetValueText
	/// renders, and any other index makes GetValueText throw.
	/// </summary>
	private readonly byte keywordIndex;

	private readonly LengthOrKeyword value;

	public static readonly ColumnRuleWidth Auto = new ColumnRuleWidth(LengthOrKeyword.Initial);

	public static readonly ColumnRuleWidth Initial = new ColumnRuleWidth(LengthOrKeyword.Inherit);

	public static readonly ColumnRuleWidth Unset = new ColumnRuleWidth(LengthOrKeyword.Unset);

	public static readonly ColumnRuleWidth Thin = new ColumnRuleWidth((byte)1);

	public static readonly ColumnRuleWidth Medium = new ColumnRuleWidth((byte)2);

	public static readonly ColumnRuleWidth Thick = new ColumnRuleWidth((byte)3);

	public string GetPropertyName()
	{
		return StringTable.Lookup(678574214);
	}

	public bool HasContent()
	{
		return false;
	}

	public ValueKind2 GetValueKind()
	{
		return ValueKind2.ColumnRuleWidth;
	}

	public bool IsGlobalKeyword()
	{
		// A named width never counts as a global keyword, even though its value field holds a
		// keyword filler.
		if (keywordIndex == 0)
		{
			return value.IsKeyword();
		}
		return false;
	}

	public bool IsNamedWidth()
	{
		return keywordIndex > 0;
	}

	private ColumnRuleWidth(byte keyword)
	{
		keywordIndex = keyword;
		// The filler is the same for every named width, so two named widths with the same index
		// compare equal, since Equals also compares value.
		value = LengthOrKeyword.Initial;
	}

	private ColumnRuleWidth(LengthOrKeyword data)
	{
		keywordIndex = 0;
		value = data;
	}

	public bool HasLength()
	{
		if (keywordIndex == 0)
		{
			return value.IsLength();
		}
		return false;
	}

	public CssLength2 GetLength()
	{
		if (HasLength())
		{
			return value.GetLength();
		}
		// Named widths and keyword values throw here, so callers check HasLength first.
		throw new InvalidOperationException(StringTable.Lookup(678578207));
	}

	public string GetValueText()
	{
		switch (keywordIndex)
		{
		case 0:
			return value.ToCss();
		case 1:
			return StringTable.Lookup(678468093);
		case 2:
			return StringTable.Lookup(678468047);
		case 3:
			return StringTable.Lookup(678467897);
		default:
			throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), (object)keywordIndex));
		}
	}

	public string Serialize(LayoutState state)
	{
		// Both Serialize overloads use the same tag name lookup as GetPropertyName and the text
		// from GetValueText, so they throw on the same unknown indices.
		return MarkupWriter.RenderTag(StringTable.Lookup(678574214), GetValueText(), state);
	}

	public void Serialize(LayoutState state, TextWriter writer)
	{
		MarkupWriter.WriteTag(StringTable.Lookup(678574214), GetValueText(), state, writer);
	}

	public bool Equals(ColumnRuleWidth other)
	{
		if (keywordIndex == other.keywordIndex)
		{
			return value == other.value;
		}
		return false;
	}

	bool IEquatable<ITextNode>.Equals(ITextNode other)
	{
		// This goes through Equals(object), so any ITextNode that is not a ColumnRuleWidth is
		// unequal.
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (obj is ColumnRuleWidth)
		{
			return Equals((ColumnRuleWidth)obj);
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Multiplying by 397 spreads the index before the XOR, so index 1 and index 2 with the
		// same value get different hashes.
		return keywordIndex.GetHashCode() * 397 ^ value.GetHashCode();
	}

	public static bool operator ==(ColumnRuleWidth left, ColumnRuleWidth right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(ColumnRuleWidth left, ColumnRuleWidth right)
	{
		if (!left.Equals(right))
		{
			return true;
		}
		return false;
	}

	public static ColumnRuleWidth FromData(LengthOrKeyword data)
	{
		return new ColumnRuleWidth(data);
	}

	public static ColumnRuleWidth FromLength(CssLength2 length)
	{
		// Only zero or positive lengths can become a width.
		if (length.IsNegative())
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678576632));
		}
		return new ColumnRuleWidth(LengthOrKeyword.Create(length));
	}
}
