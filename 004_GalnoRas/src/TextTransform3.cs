/*
 * Models the CSS text-transform property as a struct wrapping one byte, with eight predefined
 * values from none to unset. Revision maps the byte to its keyword, and both Serialize overloads
 * hand the property name and that keyword to CssWriter. TryFromKeyword parses keywords back
 * case-insensitively. Equality and hashing depend only on the byte.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

internal struct TextTransform3 : IVersionedItem, ITextSerializer, System.IEquatable<IVersionedItem>, System.IEquatable<TextTransform3>
{
	public const string Name = "text-transform";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte value;

	private TextTransform3(byte value)
	{
		this.value = value;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TextTransform3 None = new TextTransform3(0);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TextTransform3 Capitalize = new TextTransform3(1);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TextTransform3 Uppercase = new TextTransform3(2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TextTransform3 Lowercase = new TextTransform3(3);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TextTransform3 FullWidth = new TextTransform3(4);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TextTransform3 Inherit = new TextTransform3(5);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TextTransform3 Initial = new TextTransform3(6);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TextTransform3 Unset = new TextTransform3(7);

	[SpecialName]
	public string Version()
	{
		// This returns the property name, not the keyword.
		return Name;
	}

	[SpecialName]
	public bool IsDeprecated()
	{
		return true;
	}

	[SpecialName]
	public ValueKind Origin()
	{
		return default(ValueKind);
	}

	[SpecialName]
	public bool HashKey()
	{
		// It is true only for None, whose value is 0.
		return value == 0;
	}

	[SpecialName]
	public bool IsStable()
	{
		// It is true for inherit, initial and unset (5 to 7); for example, value 4 (full-width)
		// gives false.
		if (value >= 5)
		{
			return value <= 7;
		}

		return false;
	}

	[SpecialName]
	public string Revision()
	{
		// For example, a value of 4 yields "full-width".
		switch (value)
		{
			case 0:
				return "none";
			case 1:
				return "capitalize";
			case 2:
				return "uppercase";
			case 3:
				return "lowercase";
			case 4:
				return "full-width";
			case 5:
				return "inherit";
			case 6:
				return "initial";
			case 7:
				return "unset";
		}

		// This is reachable only for a byte above 7, which no predefined instance holds.
		throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
	}

	public string Serialize(FormatOptions options)
	{
		string name = Name;
		string text = Revision();
		FormatOptions propertyValueSerializer = options;
		// Revision supplies the text, so for example Uppercase passes "text-transform" and
		// "uppercase".
		return CssWriter.WriteProperty(name, text, propertyValueSerializer);
	}

	public void Serialize(FormatOptions options, TextWriter writer)
	{
		string name = Name;
		string text = Revision();
		FormatOptions propertyValueSerializer = options;
		// This overload writes the same property to the given writer instead of returning it.
		CssWriter.WriteProperty(name, text, propertyValueSerializer, writer);
	}

	public bool Equals(TextTransform3 other)
	{
		return value == other.value;
	}

	bool System.IEquatable<IVersionedItem>.Equals(IVersionedItem other)
	{
		// This resolves to Equals(object), so it is true only when other is a TextTransform3
		// holding the same byte.
		return Equals(other);
	}

	public override bool Equals(object obj)
	{
		// A null argument returns false before the type test.
		if (ValueValidator.IsNull(obj))
		{
			return false;
		}

		if (obj is TextTransform3)
		{
			return Equals((TextTransform3)obj);
		}

		return false;
	}

	public override int GetHashCode()
	{
		// The hash comes from the byte alone, consistent with Equals.
		return value.GetHashCode();
	}

	public static bool operator ==(TextTransform3 left, TextTransform3 right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(TextTransform3 left, TextTransform3 right)
	{
		return !left.Equals(right);
	}

	/// <summary>
	/// Returns instance of <see cref="TextTransform3"/> from <see cref="string"/> keyword or null.
	/// </summary>
	public static TextTransform3? TryFromKeyword(string keyword)
	{
		// Only five keywords are recognised, so "inherit", "initial", "unset" and a null keyword
		// all return null; for example, "UPPERCASE" yields Uppercase.
		if ("none".Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return new TextTransform3?(None);
		}

		if ("capitalize".Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return new TextTransform3?(Capitalize);
		}

		if ("uppercase".Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return new TextTransform3?(Uppercase);
		}

		if ("lowercase".Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return new TextTransform3?(Lowercase);
		}

		if ("full-width".Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return new TextTransform3?(FullWidth);
		}

		return null;
	}
}
