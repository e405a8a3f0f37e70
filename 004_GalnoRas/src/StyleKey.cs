/*
 * Serves as an immutable, value-compared key for list marker styling, made of a category, a level,
 * a marker character, a label and a description. Equality and hashing cover all five fields, so
 * equal keys can stand in for one another in dictionaries.
 */
using System;

internal sealed partial class StyleKey : IEquatable<StyleKey>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ReadMode category;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly char marker;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly int level;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly string label;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly string description;

	/// <summary>
	/// The parameter names differ from the fields: alignment is stored as level, symbol as marker,
	/// markersStyle as label and listSymbolFont as description.
	/// </summary>
	public StyleKey(ReadMode type, int alignment, char symbol, string markersStyle, string listSymbolFont)
	{
		category = type;
		level = alignment;
		label = markersStyle;
		description = listSymbolFont;
		marker = symbol;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly StyleKey Empty = new StyleKey(ReadMode.None);

	public ReadMode Category()
	{
		return category;
	}

	public int Level()
	{
		return level;
	}

	public string Label()
	{
		return label;
	}

	public string Description()
	{
		return description;
	}

	public char Marker()
	{
		return marker;
	}

	/// <summary>
	/// Two null references are equal; a null left side against a non-null right side is unequal,
	/// and otherwise Equals decides.
	/// </summary>
	public static bool operator ==(StyleKey item1, StyleKey item2)
	{
		if ((object)item1 == item2)
		{
			return true;
		}
		if ((object)item1 != null)
		{
			return item1.Equals(item2);
		}
		return false;
	}

	public static bool operator !=(StyleKey item1, StyleKey item2)
	{
		return !(item1 == item2);
	}

	public bool Equals(StyleKey other)
	{
		// The strings are compared with ==, which is ordinal and case-sensitive, so "Bullet" and
		// "bullet" give different keys.
		if ((object)other != null && Category() == other.Category() && Level() == other.Level() && Label() == other.Label() && Description() == other.Description())
		{
			return Marker() == other.Marker();
		}
		return false;
	}

	public override bool Equals(object other)
	{
		return Equals(other as StyleKey);
	}

	public override int GetHashCode()
	{
		int num = Category().GetHashCode();
		int num2 = Level();
		// The fields are combined with XOR, and a null label or description adds 0, which keeps
		// the hash in line with Equals treating two nulls as equal.
		return num ^ num2.GetHashCode() ^ (Label() == null ? 0 : Label().GetHashCode()) ^ (Description() == null ? 0 : Description().GetHashCode()) ^ Marker().GetHashCode();
	}
}
