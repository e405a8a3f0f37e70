/*
 * Represents a hyphenation setting as one byte from 0 to 5, with six predefined values, a keyword
 * for each, serialization as a "hyphens" tag through MarkupWriter, and parsing of three keywords
 * back into values. Equality and hashing look at the byte alone.
 */
using System;
using System.IO;

/// <summary>
/// Defines how words should wrap...in hyphens...at...breaks.
/// </summary>
internal struct HyphenationMode : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<HyphenationMode>
{
	public const string Name = "hyphens";

	/// <summary>
	/// Only the private constructor sets this, and it is called just for the six static fields, so
	/// every instance holds 0 to 5; default(HyphenationMode) holds 0 and so equals None.
	/// </summary>
	private readonly byte value;

	private HyphenationMode(byte value)
	{
		this.value = value;
	}

	public static readonly HyphenationMode None = new HyphenationMode(0);

	public static readonly HyphenationMode Manual = new HyphenationMode(1);

	public static readonly HyphenationMode Auto = new HyphenationMode(2);

	public static readonly HyphenationMode Custom = new HyphenationMode(3);

	public static readonly HyphenationMode Extended = new HyphenationMode(4);

	public static readonly HyphenationMode Reserved = new HyphenationMode(5);

	public string Category => "hyphens";

	public bool HasContent => true;

	public ValueKind2 ValueType => ValueKind2.Enum;

	public bool IsKeyword => this.value == 0;

	/// <summary>
	/// True for Custom, Extended and Reserved, the three values whose keywords TryFromKeyword does
	/// not parse.
	/// </summary>
	public bool IsExtended => this.value >= 3 && this.value <= 5;

	public string Keyword
	{
		get
		{
			switch (this.value)
			{
				case 0:
					return "none";
				case 1:
					return "manual";
				case 2:
					return "auto";
				case 3:
					return "dictionary";
				case 4:
					return "character";
				case 5:
					return "consecrate";
				default:
					throw new InvalidOperationException($"Unknown CssHyphens value: {this.value}");
			}
		}
	}

	/// <summary>
	/// Both overloads write the same tag name with the current keyword; one returns the text, the
	/// other writes it to the given writer.
	/// </summary>
	public string Serialize(LayoutState state)
	{
		return MarkupWriter.RenderTag("hyphens", this.Keyword, state);
	}

	public void Serialize(LayoutState state, TextWriter textWriter)
	{
		MarkupWriter.WriteTag("hyphens", this.Keyword, state, textWriter);
	}

	public bool Equals(HyphenationMode other) => this.value == other.value;

	/// <summary>
	/// Going through the object overload means only a boxed HyphenationMode with the same byte
	/// compares equal; any other ITextNode, or null, gives false.
	/// </summary>
	bool IEquatable<ITextNode>.Equals(ITextNode other) => this.Equals((object)other);

	public override bool Equals(object obj)
	{
		if (Validation.IsNull(obj))
		{
			return false;
		}
		return obj is HyphenationMode && this.Equals((HyphenationMode)obj);
	}

	public override int GetHashCode() => this.value.GetHashCode();

	public static bool operator ==(HyphenationMode left, HyphenationMode right) => left.Equals(right);

	public static bool operator !=(HyphenationMode left, HyphenationMode right) => !left.Equals(right);

	/// <summary>
	/// Matching ignores case, so "AUTO" gives Auto. Only "none", "manual" and "auto" are
	/// recognised; any other string, null included, returns null.
	/// </summary>
	public static HyphenationMode? TryFromKeyword(string value)
	{
		if ("none".Equals(value, StringComparison.OrdinalIgnoreCase))
		{
			return new HyphenationMode?(HyphenationMode.None);
		}
		if ("manual".Equals(value, StringComparison.OrdinalIgnoreCase))
		{
			return new HyphenationMode?(HyphenationMode.Manual);
		}
		if ("auto".Equals(value, StringComparison.OrdinalIgnoreCase))
		{
			return new HyphenationMode?(HyphenationMode.Auto);
		}
		return null;
	}
}
