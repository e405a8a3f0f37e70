/*
 * Represents the CSS float property as a struct whose byte selects one of six keywords: none,
 * left, right, and the global inherit, initial and unset. Revision turns the byte into keyword
 * text, which both Serialize overloads pass to CssWriter under the name "float". Equality, the
 * operators and hashing compare only the byte.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

internal struct CssFloat : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<CssFloat>
{
	public const string Name = "float";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte value;

	private CssFloat(byte value)
	{
		this.value = value;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CssFloat None = new CssFloat(0);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CssFloat Left = new CssFloat(1);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CssFloat Right = new CssFloat(2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CssFloat Inherit = new CssFloat(3);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CssFloat Initial = new CssFloat(4);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CssFloat Unset = new CssFloat(5);

	[SpecialName]
	public string Version()
	{
		return "float";
	}

	[SpecialName]
	public bool IsDeprecated()
	{
		return false;
	}

	[SpecialName]
	public ValueKind Origin()
	{
		return ValueKind.Keyword;
	}

	[SpecialName]
	public bool HashKey()
	{
		// True only for None, whose byte is 0.
		return this.value == 0;
	}

	[SpecialName]
	public bool IsStable()
	{
		// Bytes 3 to 5 are inherit, initial and unset; none, left and right give false.
		if (this.value >= 3)
		{
			return this.value <= 5;
		}
		return false;
	}

	[SpecialName]
	public string Revision()
	{
		switch (value)
		{
		default:
			throw new InvalidOperationException($"Unexpected value '{value}' has occurred");
		case 0:
			return "none";
		case 1:
			return "left";
		case 2:
			return "right";
		case 3:
			return "inherit";
		case 4:
			return "initial";
		case 5:
			return "unset";
		}
	}

	public string Serialize(FormatOptions options)
	{
		return CssWriter.Format(Name, Revision(), options);
	}

	public void Serialize(FormatOptions options, TextWriter w)
	{
		CssWriter.Format(Name, Revision(), options, w);
	}

	public bool Equals(CssFloat other)
	{
		return value == other.value;
	}

	bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
	{
		// Goes through object equality, so null or any item that is not a CssFloat compares
		// unequal.
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		object obj2;
		// A boxed CssFloat is unboxed and compared by byte; any other type gives false.
		if ((obj2 = obj) is CssFloat)
		{
			return Equals((CssFloat)obj2);
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Hashes the byte alone, matching Equals, so equal keywords share a hash.
		return value.GetHashCode();
	}

	public static bool operator ==(CssFloat left, CssFloat right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(CssFloat left, CssFloat right)
	{
		return !left.Equals(right);
	}

	/// <summary>
	/// Matches case-insensitively and only the three basic keywords, so "LEFT" yields Left while
	/// "inherit", an unknown word or null yields null.
	/// </summary>
	public static CssFloat? TryFromKeyword(string value)
	{
		if ("none".Equals(value, StringComparison.OrdinalIgnoreCase))
		{
			return None;
		}
		if ("left".Equals(value, StringComparison.OrdinalIgnoreCase))
		{
			return Left;
		}
		if ("right".Equals(value, StringComparison.OrdinalIgnoreCase))
		{
			return Right;
		}
		return null;
	}
}
