using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

/// <summary>
/// An immutable view of a base string, given by a start index and a length. Every factory requires
/// a non-empty base, a length of at least 1 and a range that lies fully inside the base. So start
/// is within [0, base.Length - 1] and start + length is at most base.Length. Sharing a base and
/// equality are decided by reference to the base string, not by its text.
/// </summary>
internal sealed class SubString : IEquatable<SubString>, IComparable<SubString>, ICloneable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string _baseStr;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int _startIndex;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int _length;
    /// <summary>
    /// Filled lazily by GetValue and null until the first call. The copy constructor does not carry
    /// it over, so a copy builds its own string when asked.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _str;

    /// <summary>
    /// Performs no checks; callers must have validated the range already.
    /// </summary>
    private SubString(string baseStr, int startIndex, int length)
    {
        this._baseStr = baseStr;
        this._startIndex = startIndex;
        this._length = length;
    }
    /// <summary>
    /// Keeps the same base instance as the other view, which the reference-based equality depends
    /// on. The cached text is not copied.
    /// </summary>
    private SubString(SubString other)
    {
        this._baseStr = other._baseStr;
        this._startIndex = other._startIndex;
        this._length = other._length;
    }
    /// <summary>
    /// Creates a substring from the specified base string, starting at index 0 and taking the entire string or its part (specified by length).
    /// </summary>
    /// <param name="baseStr">The base string.</param>
    /// <param name="length">
    /// The required length of the substring. If the specified length is longer than the length of the base
    /// string, the extra data will be ignored (not included in the substring) if truncate flag is set true. If
    /// false is specified, the method will throw a <see cref="ArgumentOutOfRangeException"/></param>
    /// <param name="truncate">if set to <c>false</c> throws an exception when the length exceeds the base string.</param>
    /// <returns>The new <see cref="SubString"/>, which is a portion of a specified string.</returns>
    public static SubString CreateClamped(string baseStr, int length, bool truncate)
    {
        if (baseStr == null)
            throw new ArgumentNullException("baseStr", "Base string cannot be NULL");
        if (baseStr.Length == 0)
            throw new ArgumentException("Base string cannot be empty", "baseStr");
        if (length < 0)
            throw new ArgumentOutOfRangeException("length", length, "Length of the Substring cannot be negative");
        if (length == 0)
            throw new ArgumentOutOfRangeException("length", length, "Substring cannot have a zero length");

        var actualLength = length;
        // With truncate set, a length past the end is cut to the whole base: base "abc" with
        // length 5 gives a view of length 3.
        if (length > baseStr.Length)
        {
            if (!truncate)
                throw new ArgumentOutOfRangeException("length", length, $@"Specified substring length ({length} characters) exceeds the total length of the base string ({baseStr.Length} characters)");

            actualLength = baseStr.Length;
        }

        return new SubString(baseStr, 0, actualLength);
    }

    /// <summary>
    /// Validates only against the base string, not against any parent view. Slice therefore does
    /// its own checks to keep a child inside its parent.
    /// </summary>
    internal static SubString Create(string baseStr, int startIndex, int length)
    {
        if (baseStr == null)
            throw new ArgumentNullException("baseStr");

        if (baseStr.Length == 0)
            throw new ArgumentException("Base string cannot be empty", "baseStr");

        if (startIndex < 0)
            throw new ArgumentOutOfRangeException("startIndex", startIndex, "Start index cannot be negative");

        if (length < 0)
            throw new ArgumentOutOfRangeException("length", length, "Length cannot be negative");

        if (length == 0)
            throw new ArgumentOutOfRangeException("length", length, "Length cannot be 0");

        if (startIndex >= baseStr.Length)
            throw new ArgumentOutOfRangeException("startIndex", startIndex, $@"Start index '{startIndex}' cannot be greater then the max possible index in the base string '{baseStr.Length - 1}'");

        // Example: base length 10, start 7 and length 4 give 11 and are rejected; length 3 ends
        // exactly at index 9.
        if (startIndex + length > baseStr.Length)
            throw new ArgumentException($@"The sum of start index '{startIndex}' and length '{length}' is '{startIndex + length}' and cannot be greater then the length of the base string '{baseStr.Length}'");

        return new SubString(baseStr, startIndex, length);
    }

    /// <summary>
    /// endIndex is inclusive, so the length is end - start + 1: start 2 and end 4 give length 3.
    /// Equal indexes give a single character.
    /// </summary>
    internal static SubString CreateBetween(string baseStr, int startIndex, int endIndex)
    {
        if (baseStr == null)
            throw new ArgumentNullException("baseStr", "Base string cannot be null");

        if (baseStr.Length == 0)
            throw new ArgumentException("Base string cannot be empty", "baseStr");

        if (startIndex < 0)
            throw new ArgumentOutOfRangeException("startIndex", startIndex, "Start indesx cannot be negative");

        if (endIndex < 0)
            throw new ArgumentOutOfRangeException("endIndex", endIndex, "End index cannot be negative");

        // Checked before the range checks, so a reversed pair is reported as reversed even when an
        // index is also out of range.
        if (endIndex < startIndex)
            throw new ArgumentException($@"End index '{endIndex}' cannot be lesser then start index '{startIndex}'");

        if (startIndex >= baseStr.Length)
            throw new ArgumentOutOfRangeException("startIndex", startIndex, $@"Start index '{startIndex}' cannot be greater then max possible index in the base string '{baseStr.Length - 1}'");

        if (endIndex >= baseStr.Length)
            throw new ArgumentOutOfRangeException("endIndex", endIndex, $@"End index '{endIndex}' cannot be greater then max possible index in the base string '{baseStr.Length - 1}'");

        return new SubString(baseStr, startIndex, endIndex - startIndex + 1);
    }

    /// <summary>
    /// Creates a substring starting with the specified start index and taking all remaining length of the specified base string.
    /// </summary>
    /// <param name="baseStr">The base string.</param>
    /// <param name="startIndex">The start index.</param>
    /// <returns>The created substring.</returns>
    internal static SubString CreateFrom(string baseStr, int startIndex)
    {
        if (baseStr == null)
            throw new ArgumentNullException("baseStr", "Base string cannot be null");

        if (baseStr.Length == 0)
            throw new ArgumentException("Base string cannot be empty", "baseStr");

        if (startIndex < 0)
            throw new ArgumentOutOfRangeException("startIndex", startIndex, "Start indesx cannot be negative");

        if (startIndex >= baseStr.Length)
            throw new ArgumentOutOfRangeException("startIndex", startIndex, $@"Start index '{startIndex}' cannot be greater then max possible index in the base string '{baseStr.Length - 1}'");

        // Takes the rest of the base: start 3 on a base of length 8 gives length 5, ending at
        // index 7.
        return new SubString(baseStr, startIndex, baseStr.Length - startIndex);
    }

    /// <summary>
    /// Gets the start index of this substring in a base string.
    /// The index is zero-based (the first character in this substring has an index equal to 0).
    /// </summary>
    /// <value>The start index of this substring in a base string.</value>
    internal int StartIndexOf()
    {
        return this._startIndex;
    }
    /// <summary>
    /// Gets the end index of this substring in a base string.
    /// The index is zero-based (the last character in this substring has an index equal to base string length - 1).
    /// </summary>
    /// <value>The end index of this substring in a base string.</value>
    internal int EndIndex()
    {
        // Inclusive end: start 2 and length 3 give 4. It is never below the start, because the
        // length is at least 1.
        return this._startIndex + this._length - 1;
    }
    /// <summary>
    /// Length of this substring.
    /// </summary>
    internal int Length()
    {
        return this._length;
    }
    /// <summary>
    /// Converts this substring to an actual string.
    /// </summary>
    internal string GetValue()
    {
        // Builds the text on first use; later calls return the same string instance.
        if (this._str == null)
        {
            this._str = this._baseStr.Substring(this._startIndex, this._length);
        }

        return this._str;
    }
    /// <summary>
    /// Gets the base string.
    /// </summary>
    internal string BaseString()
    {
        return this._baseStr;
    }

    /// <summary>
    /// Whether the start index of this substring in a base string is equal to 0.
    /// </summary>
    public bool IsAtBase()
    {
        return this._startIndex == 0;
    }
    /// <summary>
    /// Whether the end index of this substring in a base string is equal to the length of a base string.
    /// </summary>
    public bool IsAtEnd()
    {
        // True when the last character of the view is the last character of the base, i.e.
        // EndIndex() equals base length - 1.
        return this._startIndex + this._length == this._baseStr.Length;
    }
    /// <summary>
    /// Whether the start index of this substring in a base string is equal to 0 and end index is equal to the length of a base string.
    /// </summary>
    public bool IsWhole()
    {
        return (this._startIndex == 0 && this._length == this._baseStr.Length);
    }

    /// <summary>
    /// Gets a character at the specified zero-based index, relative to this substring.
    /// </summary>
    [IndexerName("Item")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal char this[int index]
    {
        get
        {
            if (index < 0)
                throw new ArgumentOutOfRangeException("index", index, "Requested index cannot be negative");

            if (index >= this._length)
                throw new ArgumentOutOfRangeException("index", index, $@"Requested index '{index}' cannot be greater then max possible index in this substring '{this._length - 1}'");

            // The index is relative to the view: with start 4, index 1 reads base character 5.
            var indexInBaseStr = this._startIndex + index;
            return this._baseStr[indexInBaseStr];

        }
    }
    /// <summary>
    /// Returns a new substring from this substring, starting at <paramref name="startIndex"/> and taking the specified <paramref name="length" />.
    /// </summary>
    /// <param name="startIndex">The zero-based start index of the new substring.</param>
    /// <param name="length">The length of the new substring.</param>
    /// <returns>The new <see cref="SubString"/>, which is a portion of this substring.</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">If <paramref name="startIndex"/> or <paramref name="length"/> are negative OR
    /// <paramref name="startIndex"/> + <paramref name="length"/> is greater than the length of this substring.</exception>
    public SubString Slice(int startIndex, int length)
    {
        if (startIndex < 0)
            throw new ArgumentOutOfRangeException("startIndex", startIndex, "Start index cannot be negative");

        if (length <= 0)
            throw new ArgumentOutOfRangeException("length", length, "Length should be strictly greated than 0");

        if (startIndex >= this.Length())
            throw new ArgumentOutOfRangeException("startIndex", startIndex, "Start index cannot exceed the length of this substring");

        // Checked against this view, so a slice never reaches past its parent, even though Create
        // only checks against the base.
        if (startIndex + length > this.Length())
            throw new ArgumentOutOfRangeException("length", length, $@"Sum of the start index '{startIndex}' and length '{length}' is equal to '{startIndex + length}', which exceeds the length of this substring '{this.Length()}'");

        // Translates to base coordinates: a view at start 2 sliced with (1, 2) becomes base start
        // 3, length 2.
        return Create(this._baseStr, this._startIndex + startIndex, length);
    }
    /// <summary>
    /// Determines whether the beginning of this substring matches the specified string and a specified comparison type.
    /// </summary>
    /// <param name="target">The string to compare, NOT NULL or empty.</param>
    /// <param name="comparison">The comparison type.</param>
    /// <returns>true if this substring begins with another string.
    /// 							false if <paramref name="target"/> is longer than the length of this substring, or the start of this string substring does not match <paramref name="target" />.</returns>
    /// <exception cref="System.ArgumentException">If <paramref name="target" /> is NULL or empty.</exception>
    public bool StartsWith(string target, StringComparison comparison)
    {
        if (string.IsNullOrEmpty(target))
            throw new ArgumentException("Target string cannot be NULL or empty", "target");

        // A target longer than the view cannot match, and returning early keeps the search count
        // within the view.
        if (target.Length > this._length)
            return false;

        // The search covers only this view's range, and a match counts only when it begins exactly
        // at the view's start.
        var result = this._baseStr.IndexOf(target, this._startIndex, this._length, comparison);
        if (result < 0 || result != this._startIndex)
            return false;

        return true;
    }
    /// <summary>
    /// Determines whether the end of this substring matches the specified string when compared using the specified comparison option.
    /// </summary>
    /// <param name="target">The string to compare to the substring at the end of this substring.</param>
    /// <param name="comparison">One of the enumeration values that determines how this substring and <paramref name="target" /> are compared.</param>
    /// <returns>true if <paramref name="target" /> matches the end of this substring; otherwise, false.</returns>
    /// <exception cref="System.ArgumentException">If <paramref name="target" /> is NULL or empty.</exception>
    public bool EndsWith(string target, StringComparison comparison)
    {
        if (string.IsNullOrEmpty(target))
            throw new ArgumentException("Target string cannot be NULL or empty", "target");

        if (target.Length > this._length)
            return false;

        // LastIndexOf searches backward from EndIndex over _length characters, which is exactly
        // the view. The match must start inside the view and finish on its last character. For a
        // view 2..6 and a target of length 3, the match must start at 4.
        var result = this._baseStr.LastIndexOf(target, this.EndIndex(), this._length, comparison);
        return result >= this._startIndex && result + target.Length - 1 == this.EndIndex();
    }
    /// <summary>
    /// Returns a new string in which the part of the base string covered by this substring is replaced by the specified string.
    /// The rest of the base string remains as it is.
    /// </summary>
    /// <param name="value">The string to put in place of this substring; NULL or empty removes it.</param>
    public string ReplaceWith(string value)
    {
        // Builds a new string and leaves the base untouched, so this view still describes the old
        // text. Null and empty values both remove the covered part.
        var isEmpty = string.IsNullOrEmpty(value);
        if (this.IsWhole())
            if (isEmpty)
                return string.Empty;

        if (this.IsWhole() && !isEmpty)
            return value;

        if (this.IsAtBase())
        {
            var part = this._baseStr.Substring(this.EndIndex() + 1);
            if (isEmpty)
                return part;

            return value + part;
        }

        if (this.IsAtEnd())
        {
            var head = this._baseStr.Substring(0, this.StartIndexOf());
            if (isEmpty)
                return head;

            return head + value;
        }

        // Middle case: base "abcdef", a view at start 2 with length 2 and value "X" give "abXef".
        var front = this._baseStr.Substring(0, this.StartIndexOf());
        var rear = this._baseStr.Substring(this.EndIndex() + 1);
        if (isEmpty)
            return front + rear;

        return front + value + rear;
    }
    /// <summary>
    /// Moves the end of this substring by the specified number of characters.
    /// </summary>
    /// <param name="distance">
    /// The distance to move the end of the current substring.
    /// If distance is positive, then the substring is expanded to the right (to the end of the base string).
    /// If distance is negative, then the substring is shortened from its end.
    /// </param>
    /// <returns>A new substring with the changed length.</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">If resultant end goes beyond the base string; If resultant length is lesser than 1.</exception>
    /// <remarks>Note that this method returns a new substring instead of original one, that could be unexpected. But this is
    /// for safety purposes. Since we actually change the boundaries of the substring, there may be bunch of other problem,
    /// for example, potentional indexes collapse (if the substring borders are changed dramatically), etc.
    /// </remarks>
    internal SubString ExtendEnd(int distance)
    {
        // Zero still returns a new instance, so callers get a fresh object from every branch.
        if (distance == 0)
            return new SubString(this);

        if (distance > 0)
        {
            // The new end must stay below the base length: end 4 with distance 2 needs a base
            // length of at least 7.
            if (this.EndIndex() + distance >= this._baseStr.Length)
                throw new ArgumentOutOfRangeException("distance", distance, $@"Cannot expand the Substring to the end of the base string, because the length of the original Substring ('{this.Length()}') with specified distance ('{distance}') is larger then base string length ('{this._baseStr.Length}')");

            return new SubString(this._baseStr, this._startIndex, this._length + distance);
        }

        // Shrinking keeps at least one character: start 2 and end 4 allow a distance down to -2,
        // giving length 1.
        if (this.EndIndex() + distance < this.StartIndexOf())
            throw new ArgumentOutOfRangeException("distance", distance, $@"Cannot collapse the Substring to the beginning of the base string, because the length of the original Substring ('{this.Length()}') cannot be lesser than 1 character, while with specified distance ('{distance}') it will be '{this.Length() + distance}' characters");

        // CreateBetween repeats the range checks on the shrunk bounds.
        return CreateBetween(this._baseStr, this._startIndex, this.EndIndex() + distance);
    }
    /// <summary>
    /// Moves the start of this substring by the specified number of characters.
    /// </summary>
    /// <param name="distance">
    /// The distance to move the start of the current substring.
    /// If distance is positive, then the substring is expanded to the left (to the beginning of the base string).
    /// If distance is negative, then the substring is shortened from its start.
    /// </param>
    /// <returns>A new substring with the changed length.</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">If resultant start goes beyond the base string; If resultant length is lesser than 1.</exception>
    /// <remarks>Note that this method returns a new substring instead of original one, that could be unexpected. But this is
    /// for safety purposes. Since we actually change the boundaries of the substring, there may be bunch of other problem,
    /// for example, potentional indexes collapse (if the substring borders are changed dramatically), etc.
    /// </remarks>
    internal SubString ExtendStart(int distance)
    {
        // A positive distance moves the start left and a negative one moves it right; the end
        // never changes.
        if (distance == 0)
            return new SubString(this);

        if (distance > 0)
        {
            // Start 4 with distance 2 gives start 2 and a length larger by 2. Distance 5 would
            // give -1 and throws.
            if (this.StartIndexOf() - distance < 0)
                throw new ArgumentOutOfRangeException("distance", distance, $@"Cannot expand the Substring to the start of the base string on the specified distance '{distance}', because in that case the new start index of the Substring will be '{this.StartIndexOf() - distance}', that is beyond the first character at zero index");

            return new SubString(this._baseStr, this.StartIndexOf() - distance, this._length + distance);
        }

        // Start 4, end 6 and distance -2 give start 6 and a single character; -3 throws.
        if (this.StartIndexOf() - distance > this.EndIndex())
            throw new ArgumentOutOfRangeException("distance", distance, $@"Cannot collapse the Substring to the end of the base string, because the length of the original Substring ('{this.Length()}') cannot be lesser than 1 character, while with specified distance ('{distance}') it will be '{this.StartIndexOf() - distance}' characters");

        return CreateBetween(this._baseStr, this._startIndex - distance, this.EndIndex());
    }

    /// <summary>
    /// Determines whether the specified two substrings has the same base string. Bothe substrings could be null.
    /// </summary>
    /// <param name="x">The first substring, possibly NULL.</param>
    /// <param name="y">The second substring, possibly NULL.</param>
    internal static bool SharesBase(SubString x, SubString y)
    {
        // Null on either side gives false, even when both are null.
        if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
            return false;

        if (ReferenceEquals(x, y))
            return true;

        // Compares base references, not text: equal texts held in different string instances are
        // not a shared base.
        return ReferenceEquals(x._baseStr, y._baseStr);
    }
    /// <summary>
    /// Determines whether all substrings has the same base string.
    /// </summary>
    /// <param name="substrings">The substrings.</param>
    /// <exception cref="System.ArgumentNullException">If <paramref name="substrings"/> is NULL.</exception>
    /// <exception cref="System.ArgumentException">If <paramref name="substrings"/> is empty OR contains only one statement.</exception>
    internal static bool AllShareBase(SubString[] substrings)
    {
        if (substrings == null)
            throw new ArgumentNullException("substrings");

        if (substrings.Length == 0)
            throw new ArgumentException("Set of substrings cannot be empty", "substrings");

        if (substrings.Length == 1)
            throw new ArgumentException("Set of substrings cannot contain only one substring", "substrings");

        if (substrings.Length == 2)
            return SharesBase(substrings[0], substrings[1]);

        {
            // Compares neighbours only. Sharing a base is reference equality and therefore
            // transitive, so a chain of neighbour matches shows that all views share one base. A
            // null element makes the result false.
            var i = 0;
            {
                var j = i + 1;
                while (j < substrings.Length)
                {
                    if (!SharesBase(substrings[i], substrings[j]))
                        return false;

                    i++;
                    j++;
                }
            }
        }

        return true;
    }
    /// <summary>
    /// Evaluates whether one substring has intersection with another substring. All substrings
    /// must have the same base string. 
    /// </summary>
    /// <param name="first">The first substring, NOT NULL.</param>
    /// <param name="second">The second substring, NOT NULL.</param>
    /// <exception cref="System.ArgumentNullException">If <paramref name="first"/> is NULL</exception>
    /// <exception cref="System.ArgumentNullException">If <paramref name="second"/> is NULL</exception>
    /// <exception cref="System.ArgumentException">If <paramref name="first"/> and <paramref name="second"/> don't have a common base string (check with <see cref="SharesBase(SubString, SubString)"/>).</exception>
    internal static bool OverlapsOrTouches(SubString first, SubString second)
    {
        // This == goes through the overloaded operator, i.e. SameSegment, which is true only for a
        // null reference here.
        if (first == (SubString)null)
            throw new ArgumentNullException("first");

        if (second == (SubString)null)
            throw new ArgumentNullException("second");

        if (first == second)
            return true;

        if (!SharesBase(first, second))
            throw new ArgumentException("Specified substrings don't have a common base string");

        // Whichever view starts first must reach at least the other's start. Ranges are inclusive,
        // so views 2..4 and 4..6 give true, while 2..4 and 5..7 give false.
        return first.EndIndex() >= second.StartIndexOf() && first.StartIndexOf() <= second.StartIndexOf() || second.EndIndex() >= first.StartIndexOf() && (second.StartIndexOf() <= first.StartIndexOf());
    }
    /// <summary>
    /// Compares equality of two <see cref="SubString"/> by value (not by reference).
    /// </summary>
    internal static bool SameSegment(SubString x, SubString y)
    {
        if (ReferenceEquals(x, y))
            return true;

        if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
            return false;

        // The base must be the same instance; equal text in another instance makes a different
        // segment.
        if (!ReferenceEquals(x._baseStr, y._baseStr))
            return false;

        return x._length == y._length && x._startIndex == y._startIndex;
    }
    /// <summary>
    /// Compares two substrings by their start index in the base string.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <returns></returns>
    internal static int CompareSegments(SubString x, SubString y)
    {
        if (ReferenceEquals(x, y))
            return 0;

        // Null sorts before any instance.
        if (ReferenceEquals(x, null))
            return -1;

        if (ReferenceEquals(y, null))
            return 1;

        // Views over different bases are ordered by an ordinal comparison of the base texts,
        // clamped to -1, 0 or 1. Different instances holding equal text compare as 0.
        if (!SharesBase(x, y))
        {
            var result = string.Compare(x.BaseString(), y.BaseString(), StringComparison.Ordinal);
            if (result < 0)
                return -1;

            if (result > 0)
                return 1;

            return 0;
        }

        // On one base, order by start, then shorter first: start 2 with length 3 sorts before
        // start 2 with length 5.
        if (x.StartIndexOf() != y.StartIndexOf())
            return x.StartIndexOf().CompareTo(y.StartIndexOf());

        return x.Length().CompareTo(y.Length());
    }

    /// <summary>
    /// Returns a copy of this <see cref="SubString"/> instance (deep copy).
    /// </summary>
    /// <returns>A copy of this <see cref="SubString"/> instance (deep copy).</returns>
    /// <remarks>Although this class is sealed, this method is used for clone support.</remarks>
    public SubString Copy()
    {
        // The copy refers to the same base instance, so it stays equal to this view and shares its
        // base.
        return new SubString(this);
    }
    object ICloneable.Clone()
    {
        return this.Copy();
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// This method only consideres length and start/end index of each substring in the base string in comparison.
    /// </summary>
    public bool Equals(SubString other)
    {
        return SameSegment(this, other);
    }
    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="Object"/> to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="Object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        if (ReferenceEquals(this, obj))
            return true;

        // Exact type match; the class is sealed, so any SubString passes.
        if (obj.GetType() != this.GetType())
            return false;

        return SameSegment(this, (SubString)obj);
    }
    /// <summary>
    /// Compares the current instance with another object of the same type.
    /// </summary>
    public int CompareTo(SubString other)
    {
        return CompareSegments(this, other);
    }
    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
    public override int GetHashCode()
    {
        // Uses the hash of the base text, which equal segments always share because they hold the
        // same base instance. The multiplications wrap on overflow in the default unchecked
        // context.
        return (((this._baseStr.GetHashCode() * 397) ^ this._startIndex) * 397) ^ this._length;
    }

    /// <summary>
    /// Determines whether the specified substrings are equal.
    /// </summary>
    /// <param name="a">The a.</param>
    /// <param name="b">The b.</param>
    public static bool operator ==(SubString a, SubString b)
    {
        // Value comparison, so a == null is true only for a null reference. Null checks written
        // with == inside this class end up here.
        return SameSegment(a, b);
    }
    /// <summary>
    /// Determines whether the specified substrings are not equal.
    /// </summary>
    /// <param name="a">The a.</param>
    /// <param name="b">The b.</param>
    public static bool operator !=(SubString a, SubString b)
    {
        return !SameSegment(a, b);
    }
}
