/*
 * Keyword value for word wrapping, stored as one byte, with five static instances numbered 0 to 4
 * and value equality on that byte. GetValueText maps each number to its table text, which both
 * Serialize overloads write under the property tag. TryFromKeyword parses text back into a value.
 */
using System;
using System.IO;

internal struct WordWrapMode : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<WordWrapMode>
{
	public const string Name = "word-wrap";

	private readonly byte _value;

	private WordWrapMode(byte value)
	{
		_value = value;
	}

	public static readonly WordWrapMode Normal = new WordWrapMode(0);

	public static readonly WordWrapMode BreakWord = new WordWrapMode(1);

	public static readonly WordWrapMode Hyphenate = new WordWrapMode(2);

	public static readonly WordWrapMode Auto = new WordWrapMode(3);

	public static readonly WordWrapMode Anywhere = new WordWrapMode(4);

	public string GetPropertyName()
	{
		return StringTable.Lookup(678575549);
	}

	public bool HasContent()
	{
		return true;
	}

	public ValueKind2 ValueCategory()
	{
		return ValueKind2.Keyword;
	}

	/// <summary>
	/// Only Normal, byte 0, counts as default, and a default-initialized struct also holds 0.
	/// </summary>
	public bool IsDefault()
	{
		return _value == 0;
	}

	public bool HasKeyword()
	{
		// True for Hyphenate, Auto and Anywhere (2 to 4), false for Normal and BreakWord.
		if (_value >= 2)
		{
			return _value <= 4;
		}
		return false;
	}

	public string GetValueText()
	{
		// A byte outside 0 to 4 throws InvalidOperationException with the value in the message.
		return _value switch
		{
			0 => StringTable.Lookup(678474472), 
			1 => StringTable.Lookup(678580377), 
			2 => StringTable.Lookup(678468093), 
			3 => StringTable.Lookup(678468047), 
			4 => StringTable.Lookup(678467897), 
			_ => throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), _value)), 
		};
	}

	public string Serialize(LayoutState state)
	{
		return MarkupWriter.RenderTag(StringTable.Lookup(678575549), GetValueText(), state);
	}

	public void Serialize(LayoutState state, TextWriter writer)
	{
		MarkupWriter.WriteTag(StringTable.Lookup(678575549), GetValueText(), state, writer);
	}

	public bool Equals(WordWrapMode other)
	{
		return _value == other._value;
	}

	/// <summary>
	/// Boxes the node and goes through Equals(object), so only another WordWrapMode with the same
	/// byte matches.
	/// </summary>
	bool IEquatable<ITextNode>.Equals(ITextNode other)
	{
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (Validation.IsNull(obj))
		{
			return false;
		}
		if (obj is WordWrapMode)
		{
			return Equals((WordWrapMode)obj);
		}
		return false;
	}

	public override int GetHashCode()
	{
		return _value.GetHashCode();
	}

	public static bool operator ==(WordWrapMode left, WordWrapMode right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(WordWrapMode left, WordWrapMode right)
	{
		return !left.Equals(right);
	}

	/// <summary>
	/// Recognises only the texts of Normal and BreakWord, ignoring case under ordinal rules. Any
	/// other text, including null, gives null.
	/// </summary>
	public static WordWrapMode? TryFromKeyword(string keyword)
	{
		if (StringTable.Lookup(678474472).Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return Normal;
		}
		if (StringTable.Lookup(678580377).Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return BreakWord;
		}
		return null;
	}
}
