/*
 * Represents a range of characters inside a base string by holding the string, a start offset and
 * a length, and builds the substring text only in GetValue, where it is cached. The factory
 * methods reject null or empty base strings and zero lengths, so every view covers at least one
 * character. Slicing, extending and replacing all work in base-string coordinates. Equality,
 * ordering and overlap tests treat two views as related only when they hold the same string
 * instance.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class SubstringView : IEquatable<SubstringView>, IComparable<SubstringView>, ICloneable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string baseString;

	/// <summary>
	/// Zero-based index in baseString of the view's first character.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int offset;

	/// <summary>
	/// Number of characters covered; the factories keep it at least 1.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int size;

	/// <summary>
	/// Filled lazily by GetValue. The copy constructor does not carry it over, so a copy rebuilds
	/// it on first use.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string cachedValue;

	private SubstringView(string baseStr, int startsAt, int length)
	{
		baseString = baseStr;
		offset = startsAt;
		size = length;
	}

	private SubstringView(SubstringView source)
	{
		baseString = source.baseString;
		offset = source.offset;
		size = source.size;
	}

	/// <summary>
	/// Builds a view from index 0. When length exceeds the base string, strict set to true clamps
	/// it and false throws; e.g. "abcdef" with length 10 and strict true gives a view of all 6
	/// characters.
	/// </summary>
	public static SubstringView CreateClamped(string baseStr, int length, bool strict)
	{
		if (baseStr == null)
		{
			throw new ArgumentNullException("baseStr", "Base string cannot be NULL");
		}
		if (baseStr.Length == 0)
		{
			throw new ArgumentException("Base string cannot be empty", "baseStr");
		}
		if (length < 0)
		{
			throw new ArgumentOutOfRangeException("length", length, "Length of the Substring cannot be negative");
		}
		if (length == 0)
		{
			throw new ArgumentOutOfRangeException("length", length, "Substring cannot have a zero length");
		}
		int num = length;
		if (length > baseStr.Length)
		{
			if (!strict)
			{
				throw new ArgumentOutOfRangeException("length", length, $"Specified substring length ({length} characters) exceeds the total length of the base string ({baseStr.Length} characters)");
			}
			num = baseStr.Length;
		}
		return new SubstringView(baseStr, 0, num);
	}

	/// <summary>
	/// Requires startIndex..startIndex+length-1 to lie inside the base string; e.g. in a
	/// 5-character base, start 3 allows a length of at most 2.
	/// </summary>
	internal static SubstringView Create(string baseStr, int startIndex, int length)
	{
		if (baseStr == null)
		{
			throw new ArgumentNullException("baseStr");
		}
		if (baseStr.Length == 0)
		{
			throw new ArgumentException("Base string cannot be empty", "baseStr");
		}
		if (startIndex < 0)
		{
			throw new ArgumentOutOfRangeException("startIndex", startIndex, "Start index cannot be negative");
		}
		if (length < 0)
		{
			throw new ArgumentOutOfRangeException("length", length, "Length cannot be negative");
		}
		if (length == 0)
		{
			throw new ArgumentOutOfRangeException("length", length, "Length cannot be 0");
		}
		if (startIndex >= baseStr.Length)
		{
			throw new ArgumentOutOfRangeException("startIndex", startIndex, $"Start index '{startIndex}' cannot be greater then the max possible index in the base string '{baseStr.Length - 1}'");
		}
		if (startIndex + length > baseStr.Length)
		{
			throw new ArgumentException($"The sum of start index '{startIndex}' and length '{length}' is '{startIndex + length}' and cannot be greater then the length of the base string '{baseStr.Length}'");
		}
		return new SubstringView(baseStr, startIndex, length);
	}

	/// <summary>
	/// Both indexes are inclusive, so the length is endIndex - startIndex + 1; start 2 and end 2
	/// give a one-character view.
	/// </summary>
	internal static SubstringView CreateBetween(string baseStr, int startIndex, int endIndex)
	{
		if (baseStr == null)
		{
			throw new ArgumentNullException("baseStr", "Base string cannot be null");
		}
		if (baseStr.Length == 0)
		{
			throw new ArgumentException("Base string cannot be empty", "baseStr");
		}
		if (startIndex < 0)
		{
			throw new ArgumentOutOfRangeException("startIndex", startIndex, "Start indesx cannot be negative");
		}
		if (endIndex < 0)
		{
			throw new ArgumentOutOfRangeException("endIndex", endIndex, "End index cannot be negative");
		}
		if (endIndex < startIndex)
		{
			throw new ArgumentException($"End index '{endIndex}' cannot be lesser then start index '{startIndex}'");
		}
		if (startIndex >= baseStr.Length)
		{
			throw new ArgumentOutOfRangeException("startIndex", startIndex, $"Start index '{startIndex}' cannot be greater then max possible index in the base string '{baseStr.Length - 1}'");
		}
		if (endIndex >= baseStr.Length)
		{
			throw new ArgumentOutOfRangeException("endIndex", endIndex, $"End index '{endIndex}' cannot be greater then max possible index in the base string '{baseStr.Length - 1}'");
		}
		return new SubstringView(baseStr, startIndex, endIndex - startIndex + 1);
	}

	/// <summary>
	/// Covers everything from startIndex through the base string's last character.
	/// </summary>
	internal static SubstringView CreateFromStart(string baseStr, int startIndex)
	{
		if (baseStr == null)
		{
			throw new ArgumentNullException("baseStr", "Base string cannot be null");
		}
		if (baseStr.Length == 0)
		{
			throw new ArgumentException("Base string cannot be empty", "baseStr");
		}
		if (startIndex < 0)
		{
			throw new ArgumentOutOfRangeException("startIndex", startIndex, "Start indesx cannot be negative");
		}
		if (startIndex >= baseStr.Length)
		{
			throw new ArgumentOutOfRangeException("startIndex", startIndex, $"Start index '{startIndex}' cannot be greater then max possible index in the base string '{baseStr.Length - 1}'");
		}
		return new SubstringView(baseStr, startIndex, baseStr.Length - startIndex);
	}

	internal int GetStartIndex()
	{
		return offset;
	}

	/// <summary>
	/// Inclusive end: offset 2 and size 3 give 4.
	/// </summary>
	internal int GetEndIndex()
	{
		return offset + size - 1;
	}

	internal int GetLength()
	{
		return size;
	}

	internal string GetValue()
	{
		// The ?? keeps the first string built, so repeated calls return the same instance.
		cachedValue = cachedValue ?? baseString.Substring(offset, size);
		return cachedValue;
	}

	internal string GetBaseString()
	{
		return baseString;
	}

	/// <summary>
	/// True when the view begins at index 0 of the base string, whatever its length; ReplaceWith
	/// uses it to detect a view anchored at the start.
	/// </summary>
	public bool IsEmpty()
	{
		return offset == 0;
	}

	/// <summary>
	/// True when the view's last character is also the base string's last character.
	/// </summary>
	public bool IsAtEnd()
	{
		return offset + size == baseString.Length;
	}

	public bool IsWhole()
	{
		if (offset == 0 && size == baseString.Length)
		{
			return true;
		}
		return false;
	}

	[IndexerName("Chars")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal char this[int index]
	{
		get
		{
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index", index, "Requested index cannot be negative");
			}
			if (index >= size)
			{
				throw new ArgumentOutOfRangeException("index", index, $"Requested index '{index}' cannot be greater then max possible index in this substring '{size - 1}'");
			}
			// Translates the view-relative index into the base string.
			int num = offset + index;
			return baseString[num];
		}
	}

	/// <summary>
	/// Takes startIndex relative to this view and checks that the slice fits inside the view. It
	/// then passes an absolute offset to Create, which validates again; e.g. offset 3, size 5,
	/// Slice(1, 2) becomes Create(base, 4, 2).
	/// </summary>
	public SubstringView Slice(int startIndex, int length)
	{
		if (startIndex < 0)
		{
			throw new ArgumentOutOfRangeException("startIndex", startIndex, "Start index cannot be negative");
		}
		if (length <= 0)
		{
			throw new ArgumentOutOfRangeException("length", length, "Length should be strictly greated than 0");
		}
		if (startIndex >= GetLength())
		{
			throw new ArgumentOutOfRangeException("startIndex", startIndex, "Start index cannot exceed the length of this substring");
		}
		if (startIndex + length > GetLength())
		{
			throw new ArgumentOutOfRangeException("length", length, $"Sum of the start index '{startIndex}' and length '{length}' is equal to '{startIndex + length}', which exceeds the length of this substring '{GetLength()}'");
		}
		return Create(baseString, offset + startIndex, length);
	}

	public bool StartsWith(string target, StringComparison comparison)
	{
		if (string.IsNullOrEmpty(target))
		{
			throw new ArgumentException("Target string cannot be NULL or empty", "target");
		}
		// A target longer than the view cannot fit, so the search is skipped.
		if (target.Length > size)
		{
			return false;
		}
		// The search is limited to the view, and a match counts only when its first occurrence
		// begins exactly at the view's start.
		int num = baseString.IndexOf(target, offset, size, comparison);
		if (num < 0 || num != offset)
		{
			return false;
		}
		return true;
	}

	public bool EndsWith(string target, StringComparison comparison)
	{
		if (string.IsNullOrEmpty(target))
		{
			throw new ArgumentException("Target string cannot be NULL or empty", "target");
		}
		if (target.Length > size)
		{
			return false;
		}
		// Searches backward from the view's last character across size characters, so any match
		// lies inside the view; it ends the view only if its last character sits at GetEndIndex.
		int num = baseString.LastIndexOf(target, GetEndIndex(), size, comparison);
		if (num >= offset)
		{
			return num + target.Length - 1 == GetEndIndex();
		}
		return false;
	}

	/// <summary>
	/// Returns a new string equal to the base string with this view's range replaced, or removed
	/// when replacement is null or empty. E.g. base "hello world", view over "world", replacement
	/// "there": the IsAtEnd branch returns "hello there".
	/// </summary>
	public string ReplaceWith(string replacement)
	{
		bool num = string.IsNullOrEmpty(replacement);
		if (IsWhole() && num)
		{
			return string.Empty;
		}
		if (IsWhole() && !num)
		{
			return replacement;
		}
		if (IsEmpty())
		{
			string text = baseString.Substring(GetEndIndex() + 1);
			if (num)
			{
				return text;
			}
			return replacement + text;
		}
		if (IsAtEnd())
		{
			string text2 = baseString.Substring(0, GetStartIndex());
			if (num)
			{
				return text2;
			}
			return text2 + replacement;
		}
		// Middle case: keeps the text on both sides of the view.
		string text3 = baseString.Substring(0, GetStartIndex());
		string text4 = baseString.Substring(GetEndIndex() + 1);
		if (num)
		{
			return text3 + text4;
		}
		return text3 + replacement + text4;
	}

	/// <summary>
	/// Moves the inclusive end by distance and keeps the start; zero returns a copy. E.g. offset 2,
	/// size 3 (end 4) in a 10-character string: distance 3 gives size 6, -2 gives a one-character
	/// view at 2, and -3 throws.
	/// </summary>
	internal SubstringView ExtendEnd(int distance)
	{
		if (distance == 0)
		{
			return new SubstringView(this);
		}
		if (distance > 0)
		{
			if (GetEndIndex() + distance >= baseString.Length)
			{
				throw new ArgumentOutOfRangeException("distance", distance, $"Cannot expand the Substring to the end of the base string, because the length of the original Substring ('{GetLength()}') with specified distance ('{distance}') is larger then base string length ('{baseString.Length}')");
			}
			return new SubstringView(baseString, offset, size + distance);
		}
		if (GetEndIndex() + distance < GetStartIndex())
		{
			throw new ArgumentOutOfRangeException("distance", distance, $"Cannot collapse the Substring to the beginning of the base string, because the length of the original Substring ('{GetLength()}') cannot be lesser than 1 character, while with specified distance ('{distance}') it will be '{GetLength() + distance}' characters");
		}
		return CreateBetween(baseString, offset, GetEndIndex() + distance);
	}

	/// <summary>
	/// A positive distance moves the start left and grows the view; a negative one moves it right
	/// and shrinks it; the end stays fixed. E.g. start 4, end 6: distance 2 gives start 2, -2 gives
	/// start 6, and -3 throws.
	/// </summary>
	internal SubstringView ExtendStart(int distance)
	{
		if (distance == 0)
		{
			return new SubstringView(this);
		}
		if (distance > 0)
		{
			if (GetStartIndex() - distance < 0)
			{
				throw new ArgumentOutOfRangeException("distance", distance, $"Cannot expand the Substring to the start of the base string on the specified distance '{distance}', because in that case the new start index of the Substring will be '{GetStartIndex() - distance}', that is beyond the first character at zero index");
			}
			return new SubstringView(baseString, GetStartIndex() - distance, size + distance);
		}
		if (GetStartIndex() - distance > GetEndIndex())
		{
			throw new ArgumentOutOfRangeException("distance", distance, $"Cannot collapse the Substring to the end of the base string, because the length of the original Substring ('{GetLength()}') cannot be lesser than 1 character, while with specified distance ('{distance}') it will be '{GetStartIndex() - distance}' characters");
		}
		return CreateBetween(baseString, offset - distance, GetEndIndex());
	}

	/// <summary>
	/// Base strings are compared by reference, so two distinct instances with the same text do not
	/// count as shared. A null argument gives false instead of throwing.
	/// </summary>
	internal static bool SharesBaseString(SubstringView first, SubstringView second)
	{
		if (first == null || second == null)
		{
			return false;
		}
		// This uses the overloaded == operator, which is ValueEquals, not a reference check.
		if (first == second)
		{
			return true;
		}
		return (object)first.baseString == second.baseString;
	}

	/// <summary>
	/// Checking adjacent pairs is enough because reference equality is transitive. Passing fewer
	/// than two views throws.
	/// </summary>
	internal static bool AllShareBaseString(params SubstringView[] substrings)
	{
		if (substrings == null)
		{
			throw new ArgumentNullException("substrings");
		}
		if (substrings.Length == 0)
		{
			throw new ArgumentException("Set of substrings cannot be empty", "substrings");
		}
		if (substrings.Length == 1)
		{
			throw new ArgumentException("Set of substrings cannot contain only one substring", "substrings");
		}
		if (substrings.Length == 2)
		{
			return SharesBaseString(substrings[0], substrings[1]);
		}
		for (int i = 0; i < substrings.Length - 1; i++)
		{
			if (!SharesBaseString(substrings[i], substrings[i + 1]))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Two views overlap when they share at least one base-string index. The final true covers
	/// first starting at or before second and reaching it. The inner branch handles second starting
	/// earlier. E.g. [2..4] and [4..6] overlap; [2..4] and [5..6] do not. Throws when the base
	/// strings differ.
	/// </summary>
	internal static bool OverlapsWith(SubstringView first, SubstringView second)
	{
		if (first == null)
		{
			throw new ArgumentNullException("first");
		}
		if (second == null)
		{
			throw new ArgumentNullException("second");
		}
		if (first == second)
		{
			return true;
		}
		if (!SharesBaseString(first, second))
		{
			throw new ArgumentException("Specified substrings don't have a common base string");
		}
		if (first.GetEndIndex() < second.GetStartIndex() || first.GetStartIndex() > second.GetStartIndex())
		{
			if (second.GetEndIndex() >= first.GetStartIndex())
			{
				return second.GetStartIndex() <= first.GetStartIndex();
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Compares the ranges, not the text: views are equal only when they hold the same base string
	/// instance and have the same offset and size. Two nulls are equal.
	/// </summary>
	internal static bool ValueEquals(SubstringView first, SubstringView second)
	{
		if ((object)first == second)
		{
			return true;
		}
		if ((object)first == null || (object)second == null)
		{
			return false;
		}
		if ((object)first.baseString != second.baseString)
		{
			return false;
		}
		if (first.size != second.size)
		{
			return false;
		}
		if (first.offset != second.offset)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Puts null first. Views on different base strings are ordered by an ordinal comparison of the
	/// whole base strings, so distinct instances with identical text give 0. Otherwise views are
	/// ordered by start index, then by length.
	/// </summary>
	internal static int Compare(SubstringView first, SubstringView second)
	{
		if (first == second)
		{
			return 0;
		}
		if (first == null)
		{
			return -1;
		}
		if (second == null)
		{
			return 1;
		}
		if (!SharesBaseString(first, second))
		{
			int num = string.Compare(first.GetBaseString(), second.GetBaseString(), StringComparison.Ordinal);
			if (num < 0)
			{
				return -1;
			}
			if (num > 0)
			{
				return 1;
			}
			return 0;
		}
		if (first.GetStartIndex() != second.GetStartIndex())
		{
			return first.GetStartIndex().CompareTo(second.GetStartIndex());
		}
		return first.GetLength().CompareTo(second.GetLength());
	}

	public SubstringView Copy()
	{
		return new SubstringView(this);
	}

	object ICloneable.Clone()
	{
		return Copy();
	}

	public bool Equals(SubstringView other)
	{
		return ValueEquals(this, other);
	}

	public override bool Equals(object other)
	{
		if (other == null)
		{
			return false;
		}
		if ((object)this == other)
		{
			return true;
		}
		if (other.GetType() != GetType())
		{
			return false;
		}
		return ValueEquals(this, (SubstringView)other);
	}

	public int CompareTo(SubstringView other)
	{
		return Compare(this, other);
	}

	public override int GetHashCode()
	{
		// Uses the base string's text hash together with offset and size; views equal under
		// ValueEquals share all three inputs, so their hashes match.
		return ((baseString.GetHashCode() * 397 ^ offset) * 397) ^ size;
	}

	public static bool operator ==(SubstringView first, SubstringView second)
	{
		return ValueEquals(first, second);
	}

	public static bool operator !=(SubstringView first, SubstringView second)
	{
		return !ValueEquals(first, second);
	}
}
