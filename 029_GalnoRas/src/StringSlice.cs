/*
 * Describes a contiguous, non-empty range of a source string by start index and length, without
 * copying the text, and offers checked factories, range arithmetic and comparisons. The factories
 * and range operations validate their arguments and throw rather than clamp, except CreateClamped
 * with clamp set. Identity is the source string reference plus start and length. Slices over equal
 * but separate string instances are therefore neither equal nor sharing a source. Substring copies
 * the range once and caches it.
 */
#nullable disable
using System;
using System.Runtime.CompilerServices;

internal sealed class StringSlice : IEquatable<StringSlice>, IComparable<StringSlice>, ICloneable
{
    private readonly string source;
    private readonly int start;
    private readonly int length;
    /// <summary>
    /// Filled lazily by Substring. The copy constructor does not copy it, so a clone copies the
    /// text again on first use.
    /// </summary>
    private string text;

    private StringSlice(string source, int start, int length)
    {
        this.source = source;
        this.start = start;
        this.length = length;
    }

    private StringSlice(StringSlice other)
    {
        source = other.source;
        start = other.start;
        length = other.length;
    }

    /// <summary>
    /// Always starts at 0. A null or empty source, or a length of zero or less, throws. When length
    /// exceeds the source, clamp decides: a source of length 3 with length 5 gives a 3-character
    /// slice when clamp is true and ArgumentOutOfRangeException otherwise.
    /// </summary>
    public static StringSlice CreateClamped(string source, int length, bool clamp)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678668699), StringTable.Lookup(678668688));
        }
        if (source.Length == 0)
        {
            throw new ArgumentException(StringTable.Lookup(678668791), StringTable.Lookup(678668757));
        }
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678668578), length, StringTable.Lookup(678668607));
        }
        if (length == 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678668654), length, StringTable.Lookup(678668667));
        }
        int actualLength = length;
        if (length > source.Length)
        {
            if (!clamp)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678668625), length, string.Format(StringTable.Lookup(678668462), length, source.Length));
            }
            actualLength = source.Length;
        }
        return new StringSlice(source, 0, actualLength);
    }

    /// <summary>
    /// Requires 0 &lt;= start &lt; source.Length, length &gt;= 1 and start + length &lt;=
    /// source.Length. For example, a source of length 6 allows start 4 with length 2 but rejects
    /// length 3.
    /// </summary>
    internal static StringSlice CreateSpan(string source, int start, int length)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678668511));
        }
        if (source.Length == 0)
        {
            throw new ArgumentException(StringTable.Lookup(678668791), StringTable.Lookup(678668500));
        }
        if (start < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678668321), start, StringTable.Lookup(678641821));
        }
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678668350), length, StringTable.Lookup(678668299));
        }
        if (length == 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678668395), length, StringTable.Lookup(678668384));
        }
        if (start >= source.Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678668367), start, string.Format(StringTable.Lookup(678668356), start, source.Length - 1));
        }
        if (start + length > source.Length)
        {
            throw new ArgumentException(string.Format(StringTable.Lookup(678670309), start, length, start + length, source.Length));
        }
        return new StringSlice(source, start, length);
    }

    /// <summary>
    /// end is inclusive, so the length is end - start + 1. For example, start 2 and end 4 give a
    /// 3-character slice, and end equal to start gives one character.
    /// </summary>
    internal static StringSlice CreateBetween(string source, int start, int end)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678670177), StringTable.Lookup(678670206));
        }
        if (source.Length == 0)
        {
            throw new ArgumentException(StringTable.Lookup(678668791), StringTable.Lookup(678670173));
        }
        if (start < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678669994), start, StringTable.Lookup(678669991));
        }
        if (end < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678669977), end, StringTable.Lookup(678669974));
        }
        if (end < start)
        {
            throw new ArgumentException(string.Format(StringTable.Lookup(678670027), end, start));
        }
        if (start >= source.Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678669877), start, string.Format(StringTable.Lookup(678669826), start, source.Length - 1));
        }
        if (end >= source.Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678669743), end, string.Format(StringTable.Lookup(678669732), end, source.Length - 1));
        }
        return new StringSlice(source, start, end - start + 1);
    }

    /// <summary>
    /// Runs from start to the last character; for example, a source of length 6 and start 2 give
    /// length 4.
    /// </summary>
    internal static StringSlice CreateFrom(string source, int start)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678669763), StringTable.Lookup(678670206));
        }
        if (source.Length == 0)
        {
            throw new ArgumentException(StringTable.Lookup(678668791), StringTable.Lookup(678669784));
        }
        if (start < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678669781), start, StringTable.Lookup(678669991));
        }
        if (start >= source.Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678669602), start, string.Format(StringTable.Lookup(678669826), start, source.Length - 1));
        }
        return new StringSlice(source, start, source.Length - start);
    }

    internal int GetStart()
    {
        return start;
    }

    internal int GetEnd()
    {
        // Inclusive index of the last character; for example, start 2 and length 3 give 4.
        return start + length - 1;
    }

    internal int GetLength()
    {
        return length;
    }

    /// <summary>
    /// Copies only on the first call and returns the same string afterwards.
    /// </summary>
    internal string Substring()
    {
        if (text == null)
        {
            text = source.Substring(start, length);
        }
        return text;
    }

    internal string GetSource()
    {
        return source;
    }

    public bool IsAtStart()
    {
        return start == 0;
    }

    public bool IsAtEnd()
    {
        return start + length == source.Length;
    }

    public bool IsWhole()
    {
        return start == 0 && length == source.Length;
    }

    /// <summary>
    /// Indexes relative to the slice, so index 0 reads source[start]; the valid range is 0 to
    /// length - 1.
    /// </summary>
    [IndexerName("Chars")]
    internal char this[int index]
    {
        get
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678669631), index, StringTable.Lookup(678669620));
            }
            if (index >= length)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678669667), index, string.Format(StringTable.Lookup(678669688), index, length - 1));
            }
            return source[start + index];
        }
    }

    /// <summary>
    /// offset is relative to this slice, and the result must stay inside it. For example, a slice
    /// of length 5 allows Slice(3, 2) but not Slice(3, 3). CreateSpan then checks again against the
    /// whole source.
    /// </summary>
    public StringSlice Slice(int offset, int count)
    {
        if (offset < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678669466), offset, StringTable.Lookup(678641821));
        }
        if (count <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678669463), count, StringTable.Lookup(678669548));
        }
        if (offset >= GetLength())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678669533), offset, StringTable.Lookup(678669354));
        }
        if (offset + count > GetLength())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678669333), count, string.Format(StringTable.Lookup(678669410), offset, count, offset + count, GetLength()));
        }
        return CreateSpan(source, start + offset, count);
    }

    public bool StartsWith(string value, StringComparison comparison)
    {
        if (string.IsNullOrEmpty(value))
        {
            throw new ArgumentException(StringTable.Lookup(678667242), StringTable.Lookup(678667206));
        }
        if (value.Length > length)
        {
            return false;
        }
        // IndexOf searches only the slice window and returns the first match, which counts only if
        // it sits exactly at start.
        int index = source.IndexOf(value, start, length, comparison);
        return index >= 0 && index == start;
    }

    public bool EndsWith(string value, StringComparison comparison)
    {
        if (string.IsNullOrEmpty(value))
        {
            throw new ArgumentException(StringTable.Lookup(678667242), StringTable.Lookup(678667219));
        }
        if (value.Length > length)
        {
            return false;
        }
        // LastIndexOf scans backward from GetEnd over the slice's length, and a match counts only
        // if its last character is at GetEnd.
        int index = source.LastIndexOf(value, GetEnd(), length, comparison);
        return index >= start && index + value.Length - 1 == GetEnd();
    }

    /// <summary>
    /// Returns a new string equal to the source with this slice's range replaced, and a null or
    /// empty replacement removes the range. For example, source "abcdef" with start 2, length 2 and
    /// replacement "X" gives "abXef". The first three branches handle ranges that touch the start
    /// or the end of the source.
    /// </summary>
    public string ReplaceWith(string replacement)
    {
        bool isEmpty = string.IsNullOrEmpty(replacement);
        if (IsWhole())
        {
            return isEmpty ? string.Empty : replacement;
        }
        if (IsAtStart())
        {
            string tail = source.Substring(GetEnd() + 1);
            return isEmpty ? tail : replacement + tail;
        }
        if (IsAtEnd())
        {
            string head = source.Substring(0, GetStart());
            return isEmpty ? head : head + replacement;
        }
        string before = source.Substring(0, GetStart());
        string after = source.Substring(GetEnd() + 1);
        return isEmpty ? before + after : before + replacement + after;
    }

    /// <summary>
    /// A positive amount grows the slice to the right and must stay inside the source; a negative
    /// one shrinks it and must leave at least one character. For example, start 1 and length 3 (end
    /// 3) with -1 gives CreateBetween(1, 2), length 2. With -3 the end would fall to 0, before
    /// start, so it throws. Zero returns a copy.
    /// </summary>
    internal StringSlice ExtendEnd(int amount)
    {
        if (amount == 0)
        {
            return new StringSlice(this);
        }
        if (amount > 0)
        {
            if (GetEnd() + amount >= source.Length)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678667048), amount, string.Format(StringTable.Lookup(678667045), GetLength(), amount, source.Length));
            }
            return new StringSlice(source, start, length + amount);
        }
        if (GetEnd() + amount < GetStart())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678666981), amount, string.Format(StringTable.Lookup(678666994), GetLength(), amount, GetLength() + amount));
        }
        return CreateBetween(source, start, GetEnd() + amount);
    }

    /// <summary>
    /// A positive amount moves the start left by that much and keeps the end; a negative one moves
    /// the start right. For example, start 1 and end 4 with -2 gives CreateBetween(3, 4). The start
    /// may not go below 0 or past the end.
    /// </summary>
    internal StringSlice ExtendStart(int amount)
    {
        if (amount == 0)
        {
            return new StringSlice(this);
        }
        if (amount > 0)
        {
            if (GetStart() - amount < 0)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678666647), amount, string.Format(StringTable.Lookup(678666732), amount, GetStart() - amount, amount));
            }
            return new StringSlice(source, GetStart() - amount, length + amount);
        }
        if (GetStart() - amount > GetEnd())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678666383), amount, string.Format(StringTable.Lookup(678666372), GetLength(), amount, GetStart() - amount));
        }
        return CreateBetween(source, start - amount, GetEnd());
    }

    /// <summary>
    /// Compares the source strings by reference, not by content, and a null argument gives false.
    /// </summary>
    internal static bool SharesSource(StringSlice first, StringSlice second)
    {
        if ((object)first == null || (object)second == null)
        {
            return false;
        }
        if ((object)first == (object)second)
        {
            return true;
        }
        return (object)first.source == (object)second.source;
    }

    /// <summary>
    /// Needs at least two slices. Checking neighbouring pairs is enough because reference equality
    /// is transitive, and any null element makes the result false.
    /// </summary>
    internal static bool AllShareSource(StringSlice[] slices)
    {
        if (slices == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678668199));
        }
        if (slices.Length == 0)
        {
            throw new ArgumentException(StringTable.Lookup(678668220), StringTable.Lookup(678668180));
        }
        if (slices.Length == 1)
        {
            throw new ArgumentException(StringTable.Lookup(678668257), StringTable.Lookup(678668079));
        }
        if (slices.Length == 2)
        {
            return SharesSource(slices[0], slices[1]);
        }
        for (int index = 1; index < slices.Length; index++)
        {
            if (!SharesSource(slices[index - 1], slices[index]))
            {
                return false;
            }
        }
        return true;
    }

    internal static bool Overlaps(StringSlice first, StringSlice second)
    {
        if (first == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678668068));
        }
        if (second == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678668081));
        }
        // The == operator calls AreEqual, so identical ranges over one source count as overlapping
        // before the source check runs.
        if (first == second)
        {
            return true;
        }
        // Slices over different source instances throw instead of returning false.
        if (!SharesSource(first, second))
        {
            throw new ArgumentException(StringTable.Lookup(678668046));
        }
        // Overlap means one slice starts no later than the other and reaches the other's start.
        // For example, [2..4] and [4..6] overlap at 4, while [2..3] and [4..6] are adjacent and do
        // not overlap.
        return first.GetEnd() >= second.GetStart() && first.GetStart() <= second.GetStart()
            || second.GetEnd() >= first.GetStart() && !(second.GetStart() > first.GetStart());
    }

    /// <summary>
    /// Equal only for the same source reference with equal start and length; the content is never
    /// compared.
    /// </summary>
    internal static bool AreEqual(StringSlice first, StringSlice second)
    {
        if ((object)first == (object)second)
        {
            return true;
        }
        if ((object)first == null || (object)second == null)
        {
            return false;
        }
        if ((object)first.source != (object)second.source)
        {
            return false;
        }
        return first.length == second.length && first.start == second.start;
    }

    /// <summary>
    /// Null sorts first. Slices over different sources are ordered by ordinal source text, reduced
    /// to -1, 0 or 1, so separate but equal source strings compare as 0. Within one source the
    /// earlier start comes first, then the shorter length.
    /// </summary>
    internal static int Compare(StringSlice first, StringSlice second)
    {
        if ((object)first == (object)second)
        {
            return 0;
        }
        if ((object)first == null)
        {
            return -1;
        }
        if ((object)second == null)
        {
            return 1;
        }
        if (!SharesSource(first, second))
        {
            int result = string.Compare(first.GetSource(), second.GetSource(), StringComparison.Ordinal);
            if (result < 0)
            {
                return -1;
            }
            return result > 0 ? 1 : 0;
        }
        if (first.GetStart() != second.GetStart())
        {
            return first.GetStart().CompareTo(second.GetStart());
        }
        return first.GetLength().CompareTo(second.GetLength());
    }

    public StringSlice Clone()
    {
        return new StringSlice(this);
    }

    object ICloneable.Clone()
    {
        return Clone();
    }

    public bool Equals(StringSlice other)
    {
        return AreEqual(this, other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        // An exact type check; because the class is sealed, it only excludes objects of other
        // types.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return AreEqual(this, (StringSlice)obj);
    }

    public int CompareTo(StringSlice other)
    {
        return Compare(this, other);
    }

    public override int GetHashCode()
    {
        // Combines the source's content hash with start and length. Equal slices share one source
        // reference and so hash alike.
        return (source.GetHashCode() * 397 ^ start) * 397 ^ length;
    }

    public static bool operator ==(StringSlice left, StringSlice right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(StringSlice left, StringSlice right)
    {
        return !AreEqual(left, right);
    }
}
