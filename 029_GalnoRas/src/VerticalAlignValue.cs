/*
 * VerticalAlignValue is an immutable struct for the vertical-align property. A byte tag selects
 * one of eleven keyword values, and the reserved tag 8 marks a length held in the second field.
 * Tags 9 to 11 are treated as the CSS-wide keywords. Keyword instances come from the static Option
 * fields, lengths come from FromLength, and text keywords parse through TryFromKeyword.
 * GetValueText turns the tag back into text for Serialize. Equality compares both tag and length.
 */
using System;
using System.IO;

internal struct VerticalAlignValue : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<VerticalAlignValue>
{
	public const string Name = "vertical-align";

	private readonly byte keyword;

	private readonly CssLength2 length;

	/// <summary>
	/// There is no Option8, because tag 8 is kept for lengths made by FromLength.
	/// </summary>
	public static readonly VerticalAlignValue Option0 = new VerticalAlignValue((byte)0);

	public static readonly VerticalAlignValue Option1 = new VerticalAlignValue((byte)1);

	public static readonly VerticalAlignValue Option2 = new VerticalAlignValue((byte)2);

	public static readonly VerticalAlignValue Option3 = new VerticalAlignValue((byte)3);

	public static readonly VerticalAlignValue Option4 = new VerticalAlignValue((byte)4);

	public static readonly VerticalAlignValue Option5 = new VerticalAlignValue((byte)5);

	public static readonly VerticalAlignValue Option6 = new VerticalAlignValue((byte)6);

	public static readonly VerticalAlignValue Option7 = new VerticalAlignValue((byte)7);

	public static readonly VerticalAlignValue Option9 = new VerticalAlignValue((byte)9);

	public static readonly VerticalAlignValue Option10 = new VerticalAlignValue((byte)10);

	public static readonly VerticalAlignValue Option11 = new VerticalAlignValue((byte)11);

	/// <summary>
	/// Keyword values store a zero length, so two equal tags always compare equal.
	/// </summary>
	private VerticalAlignValue(byte keywordValue)
	{
		keyword = keywordValue;
		length = CssLength2.Zero;
	}

	private VerticalAlignValue(CssLength2 lengthValue)
	{
		keyword = (byte)8;
		length = lengthValue;
	}

	public string GetKeyword()
	{
		return StringTable.Lookup(678575151);
	}

	public bool HasContent()
	{
		return false;
	}

	public ValueKind2 GetValueKind()
	{
		return ValueKind2.VerticalAlign;
	}

	public bool IsDefault()
	{
		return keyword == 0;
	}

	public bool IsCssWideKeyword()
	{
		// Tags 9, 10 and 11 count as CSS-wide, and no other tag does.
		return keyword >= 9 && keyword <= 11;
	}

	public bool HasLength()
	{
		return keyword == 8;
	}

	/// <summary>
	/// Only length values (tag 8) have a length to return; every keyword tag throws.
	/// </summary>
	public CssLength2 GetLength()
	{
		if (this.HasLength())
		{
			return length;
		}
		throw new InvalidOperationException(StringTable.Lookup(678578207));
	}

	public string GetValueText()
	{
		// Tag 8 prints the stored length, and any tag above 11 throws.
		return keyword switch
		{
			0 => StringTable.Lookup(678560619), 
			1 => StringTable.Lookup(678580584), 
			2 => StringTable.Lookup(678580582), 
			3 => StringTable.Lookup(678580594), 
			4 => StringTable.Lookup(678580547), 
			5 => StringTable.Lookup(678580561), 
			6 => StringTable.Lookup(678486529), 
			7 => StringTable.Lookup(678486559), 
			8 => length.ToString(), 
			9 => StringTable.Lookup(678468093), 
			10 => StringTable.Lookup(678468047), 
			11 => StringTable.Lookup(678467897), 
			_ => throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), (object)keyword)), 
		};
	}

	/// <summary>
	/// The tag name comes from the same lookup as GetKeyword, and the value comes from
	/// GetValueText.
	/// </summary>
	public string Serialize(LayoutState state)
	{
		return MarkupWriter.RenderTag(StringTable.Lookup(678575151), GetValueText(), state);
	}

	public void Serialize(LayoutState state, TextWriter writer)
	{
		MarkupWriter.WriteTag(StringTable.Lookup(678575151), GetValueText(), state, writer);
	}

	public bool Equals(VerticalAlignValue other)
	{
		if (keyword == other.keyword)
		{
			return length == other.length;
		}
		return false;
	}

	/// <summary>
	/// Boxes through Equals(object), so any ITextNode that is not a VerticalAlignValue compares
	/// unequal.
	/// </summary>
	bool IEquatable<ITextNode>.Equals(ITextNode other)
	{
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (!(obj is VerticalAlignValue))
		{
			return false;
		}
		return Equals((VerticalAlignValue)obj);
	}

	public override int GetHashCode()
	{
		// Mixes the tag with the length hash. Tag 2 contributes 2 * 397 = 794 before the XOR.
		return keyword.GetHashCode() * 397 ^ length.GetHashCode();
	}

	public static bool operator ==(VerticalAlignValue left, VerticalAlignValue right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(VerticalAlignValue left, VerticalAlignValue right)
	{
		return !left.Equals(right);
	}

	public static VerticalAlignValue FromLength(CssLength2 lengthValue)
	{
		return new VerticalAlignValue(lengthValue);
	}

	/// <summary>
	/// Blank text gives null. Matching ignores case and covers only tags 0 to 7, so CSS-wide
	/// keywords and lengths are not parsed here and also give null.
	/// </summary>
	public static VerticalAlignValue? TryFromKeyword(string text)
	{
		if (TextFlow.IsBlank(text))
		{
			return null;
		}
		if (StringTable.Lookup(678560619).Equals(text, StringComparison.OrdinalIgnoreCase))
		{
			return Option0;
		}
		if (StringTable.Lookup(678580584).Equals(text, StringComparison.OrdinalIgnoreCase))
		{
			return Option1;
		}
		if (StringTable.Lookup(678580582).Equals(text, StringComparison.OrdinalIgnoreCase))
		{
			return Option2;
		}
		if (StringTable.Lookup(678580594).Equals(text, StringComparison.OrdinalIgnoreCase))
		{
			return Option3;
		}
		if (StringTable.Lookup(678580547).Equals(text, StringComparison.OrdinalIgnoreCase))
		{
			return Option4;
		}
		if (StringTable.Lookup(678580561).Equals(text, StringComparison.OrdinalIgnoreCase))
		{
			return Option5;
		}
		if (StringTable.Lookup(678486529).Equals(text, StringComparison.OrdinalIgnoreCase))
		{
			return Option6;
		}
		if (StringTable.Lookup(678486559).Equals(text, StringComparison.OrdinalIgnoreCase))
		{
			return Option7;
		}
		return null;
	}
}
