/*
 * Represents the font-variant keyword as one of five byte codes, from 0 (normal) to 4 (unset), and
 * exposes a shared instance for each code. Revision maps a code to its keyword and TryFromKeyword
 * maps a keyword back. Equality and hashing compare only the byte, and the serializer methods pass
 * the property name and keyword to CssWriter.vqd.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal struct FontVariant : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<FontVariant>
{
	public const string Name = "font-variant";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontVariant Normal = new FontVariant(0);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontVariant SmallCaps = new FontVariant(1);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontVariant Inherit = new FontVariant(2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontVariant Initial = new FontVariant(3);

	/// <summary>
	/// Only codes 0 to 4 are valid; default(FontVariant) has code 0 and so equals Normal.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte value;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontVariant Unset = new FontVariant(4);

	private FontVariant(byte value)
	{
		this.value = value;
	}

	[SpecialName]
	public string Version()
	{
		// Returns the property name, not the keyword; Revision gives the keyword.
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
	public string Revision()
	{
		byte b = value;
		switch (b)
		{
		default:
			// Reached only for a code outside 0 to 4.
			throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
		case 0:
			return "normal";
		case 1:
			return "small-caps";
		case 2:
			return "inherit";
		case 3:
			return "initial";
		case 4:
			return "unset";
		}
	}

	[SpecialName]
	public bool HashKey()
	{
		// True only for Normal.
		return value == 0;
	}

	[SpecialName]
	public bool IsStable()
	{
		// True for Inherit, Initial and Unset, which are codes 2 to 4.
		return value >= 2 && value <= 4;
	}

	public string __n8d0bb5cffad157a9be152011(FormatOptions options)
	{
		return CssWriter.vqd(Name, Revision(), options);
	}

	public void __n8d0bb5cffad157a9be152011(FormatOptions options, System.IO.TextWriter writer)
	{
		CssWriter.vqd(Name, Revision(), options, writer);
	}

	public bool Equals(FontVariant that)
	{
		return value == that.value;
	}

	bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
	{
		// Goes through Equals(object), so any item that is not a FontVariant compares false.
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (ValueValidator.IsNull(obj))
		{
			return false;
		}
		if (!(obj is FontVariant))
		{
			return false;
		}
		return Equals((FontVariant)obj);
	}

	public override int GetHashCode()
	{
		return value.GetHashCode();
	}

	public static bool operator ==(FontVariant left, FontVariant right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(FontVariant left, FontVariant right)
	{
		return !left.Equals(right);
	}

	public static FontVariant? TryFromKeyword(string keyword)
	{
		// Input that TextDirectionHelper.IsWhiteSpaceOnly reports as blank yields null rather than
		// throwing.
		if (TextDirectionHelper.IsWhiteSpaceOnly(keyword))
		{
			return null;
		}
		// Case and surrounding spaces are ignored, so " Small-Caps " yields SmallCaps; any other
		// text falls through to null.
		string k = keyword.ToLowerInvariant().Trim();
		switch (k)
		{
		case "normal":
			return new FontVariant?(Normal);
		case "small-caps":
			return new FontVariant?(SmallCaps);
		case "inherit":
			return new FontVariant?(Inherit);
		case "initial":
			return new FontVariant?(Initial);
		case "unset":
			return new FontVariant?(Unset);
		default:
			return null;
		}
	}
}
