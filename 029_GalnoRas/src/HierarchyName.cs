/*
 * A path value made of an optional folder list and an optional last segment, with a separator that
 * falls back to '/'. The constructors check the input and split it, and every query works from the
 * folder list and the last segment. The indexer numbers segments from the end with positive
 * indexes and from the start with negative ones, and most other members go through it. Equality
 * and hashing ignore letter case, while ordering uses natural string comparison with fixed rules
 * for folder-only names against names that have a last segment. The full path text and the
 * one-character separator string are built on first use and cached.
 */
using System;
using System.IO;

/// <summary>
/// Represents a name made of folder segments and an optional last segment, separated by a separator character.
/// </summary>
internal sealed partial class HierarchyName : IEquatable<HierarchyName>, IComparable<HierarchyName>, IComparable, ICloneable
{
    private readonly char _separator;

    /// <summary>
    /// Filled lazily by GetSeparatorText.
    /// </summary>
    private string _separatorText;

    /// <summary>
    /// Null when the name is a lone last segment or Empty.
    /// </summary>
    private readonly NonEmptyList2<string> _folders;

    /// <summary>
    /// Null for folder-only names and for Empty, which is exactly what IsAbsolute tests.
    /// </summary>
    private readonly string _fileName;

    /// <summary>
    /// Cache for FullPath, filled on the first call.
    /// </summary>
    private string _fullPath;

    #region .ctors
    /// <summary>
    /// Backs Empty: both segment fields stay null.
    /// </summary>
    private HierarchyName()
    {
        _separator = '/';
    }

    /// <summary>
    /// Used by Clone, WithSegment and GetParent; stores the given folder list and last segment as
    /// they are, with no checks.
    /// </summary>
    private HierarchyName(char separator, NonEmptyList2<string> folders, string fileName)
    {
        _separator = separator;
        _folders = folders;
        _fileName = fileName;
    }

    internal HierarchyName(string name, bool isFolder)
        : this(name, isFolder, '/')
    {
    }

    /// <summary>
    /// Initializes a new instance by splitting <paramref name="name"/> at <paramref name="separator"/>.
    /// </summary>
    /// <param name="name">The name to split.</param>
    /// <param name="isFolder">if set to <c>true</c> all segments are folders.</param>
    /// <param name="separator">The separator.</param>
    internal HierarchyName(string name, bool isFolder, char separator)
    {
        if (string.IsNullOrWhiteSpace(name))
            throw new ArgumentException(StringTable.Lookup(678641679), StringTable.Lookup(678641737));

        if (!PathChecks.IsValidName(name))
            throw new ArgumentException(string.Format(StringTable.Lookup(678641734), name), StringTable.Lookup(678643640));

        // NUL and letters or digits are refused as separators.
        if (separator == 0 || char.IsLetterOrDigit(separator))
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678643637), separator,
                                                  string.Format(StringTable.Lookup(678643586), separator, (int)separator));

        // Separators at both ends are trimmed before splitting, so "/a/b/c/" and "a/b/c" both give
        // [a, b, c].
        var parts = name.Trim(separator).Split(separator);

        // With isFolder every part is a folder; otherwise the last part becomes the last segment
        // and the rest folders, e.g. "a/b/c" gives folders [a, b] and last segment c, while "c"
        // alone leaves _folders null.
        if (isFolder)
            _folders = new NonEmptyList2<string>(parts);
        else if (parts.Length == 1)
            _fileName = parts[0];
        else
        {
            _fileName = parts[parts.Length - 1];
            _folders = new NonEmptyList2<string>(parts[0]);

            for (var index = 1; index < parts.Length - 1; index++)
                _folders.Append(parts[index]);
        }

        _separator = separator;
    }

    internal HierarchyName(string[] parts, bool isFolder)
        : this(parts, isFolder, '/')
    {
    }

    /// <summary>
    /// Initializes a new instance from its segments.
    /// </summary>
    /// <param name="parts">The segments.</param>
    /// <param name="isFolder">if set to <c>true</c> all segments are folders.</param>
    /// <param name="separator">The separator.</param>
    internal HierarchyName(string[] parts, bool isFolder, char separator)
    {
        if (EnumerableExtensions.IsEmptySequence(parts))
            throw new ArgumentException(StringTable.Lookup(678643660), StringTable.Lookup(678643516));

        if (separator == 0 || char.IsLetterOrDigit(separator))
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678643465), separator,
                                                  string.Format(StringTable.Lookup(678643586), separator, (int)separator));

        // No part may contain the separator; the error reports the part, its index, the separator
        // and where it occurs.
        for (var index = 0; index < parts.Length; index++)
        {
            var part = parts[index];
            var position = part.IndexOf(separator);
            if (position >= 0)
                throw new ArgumentException(string.Format(StringTable.Lookup(678643462), part, index, separator, position),
                                            StringTable.Lookup(678643391));
        }

        var segments = new NonEmptyList2<string>(parts);

        // Same split as the string constructor: a single non-folder part becomes the last segment
        // with no folders.
        if (isFolder)
        {
            _fileName = null;
            _folders = segments;
        }
        else if (segments.Count == 1)
        {
            _fileName = segments.RemoveFirst();
            _folders = null;
        }
        else
        {
            _fileName = segments.GetAt(segments.Count - 1);
            // The folder list is rebuilt from all parts but the last one.
            _folders = new NonEmptyList2<string>(parts[0]);

            for (var index = 1; index < parts.Length - 1; index++)
                _folders.Append(parts[index]);
        }

        _separator = separator;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets the empty value.
    /// </summary>
    public static readonly HierarchyName Empty = new HierarchyName();

    /// <summary>
    /// Gets a value indicating whether this instance is empty.
    /// </summary>
    public bool IsEmpty()
    {
        return _folders == null && _fileName == null;
    }

    public char GetSeparator()
    {
        // Falls back to '/' when the field holds 0.
        if (_separator == 0)
            return '/';
        return _separator;
    }

    private string GetSeparatorText()
    {
        if (_separatorText == null)
            _separatorText = new string(_separator, 1);
        return _separatorText;
    }

    /// <summary>
    /// Gets a value indicating whether this instance consists of folders only.
    /// </summary>
    public bool IsAbsolute()
    {
        // Also true for Empty, so callers test IsEmpty first where that matters.
        return _fileName == null;
    }

    public bool HasLastSegment()
    {
        return !IsAbsolute();
    }

    /// <summary>
    /// Returns the segment just above the last one, or the separator text for the root, e.g. "/a/"
    /// and "/c" both give the separator.
    /// </summary>
    public string GetParentSegment()
    {
        if (IsEmpty())
            return null;

        if (IsAbsolute())
        {
            if (_folders.Count == 1)
                return GetSeparatorText();
            return _folders[_folders.Count - 2];
        }

        if (_folders == null)
            return GetSeparatorText();

        return _folders.RemoveLast();
    }

    /// <summary>
    /// Empty yields the separator text, a folder-only name its last folder, anything else its last
    /// segment.
    /// </summary>
    public string GetName()
    {
        if (IsEmpty())
            return GetSeparatorText();

        if (IsAbsolute())
            return _folders.RemoveLast();

        return _fileName;
    }

    public string GetLastSegment()
    {
        return _fileName;
    }

    /// <summary>
    /// Folder count plus one when a last segment exists: "/a/b/c" gives 3, "/a/b/" gives 2 and "/c"
    /// gives 1.
    /// </summary>
    public byte GetSegmentCount()
    {
        if (IsEmpty())
            return 0;

        if (IsAbsolute())
            return (byte)_folders.Count;

        if (_folders == null)
            return 1;

        return (byte)(_folders.Count + 1);
    }

    /// <summary>
    /// Built once by BuildPath and reused on later calls.
    /// </summary>
    public string FullPath()
    {
        if (_fullPath == null)
            _fullPath = BuildPath(this);
        return _fullPath;
    }

    /// <summary>
    /// Gets a segment; positive indexes count from the end, negative indexes from the start.
    /// </summary>
    /// <param name="index">The index, never zero.</param>
    public string this[int index]
    {
        get
        {
            if (index == 0)
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678643380), index, StringTable.Lookup(678643329));

            if (IsEmpty())
                throw new InvalidOperationException(StringTable.Lookup(678643438));

            // Counting from the end: for "/a/b/c" (folders [a, b], last segment c), index 1 is c,
            // 2 is b (folders[2 - 2 + 1]) and 3 is a.
            if (index > 0)
            {
                if (index > GetSegmentCount())
                    throw new ArgumentOutOfRangeException(StringTable.Lookup(678643402), index,
                                                          string.Format(StringTable.Lookup(678643399), index, GetSegmentCount()));

                if (IsAbsolute())
                    return _folders[_folders.Count - index];

                if (index == 1)
                    return _fileName;

                return _folders[_folders.Count - index + 1];
            }

            // Counting from the start: -1 is a, -2 is b, and -3, equal to the count, is the last
            // segment c.
            var position = Math.Abs(index);
            if (position > GetSegmentCount())
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678643304), index,
                                                      string.Format(StringTable.Lookup(678643301), index, GetSegmentCount()));

            if (IsAbsolute())
                return _folders[position - 1];

            if (position == GetSegmentCount())
                return _fileName;

            return _folders[position - 1];
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Picks one of two looked-up labels by whether a last segment exists; used only in Slice's
    /// error messages.
    /// </summary>
    private string GetKindLabel()
    {
        return HasLastSegment() ? StringTable.Lookup(678642996) : StringTable.Lookup(678643001);
    }

    /// <summary>
    /// Returns the leading folder segments; a positive index drops that many segments from the end,
    /// a negative index keeps that many segments from the start.
    /// </summary>
    /// <param name="index">The index, never zero.</param>
    public HierarchyName Slice(int index)
    {
        // A one-segment name is refused, and so is an index equal to the segment count, so the
        // result always keeps at least one folder and drops at least one segment.
        if (index == 0)
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678643086), index, StringTable.Lookup(678643329));

        if (IsEmpty())
            throw new InvalidOperationException(StringTable.Lookup(678643438));

        if (GetSegmentCount() == 1)
            throw new InvalidOperationException(string.Format(StringTable.Lookup(678643099), GetKindLabel(), FullPath()));

        string[] parts;

        if (index > 0)
        {
            if (index > GetSegmentCount())
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678642945), index,
                                                      string.Format(StringTable.Lookup(678642974), index, GetKindLabel(), GetSegmentCount()));

            if (index == GetSegmentCount())
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678642875), index,
                                                      string.Format(StringTable.Lookup(678642864), index, GetKindLabel()));

            // A last segment counts as one segment beyond the folders, hence the + 1: for "/a/b/c"
            // (count 3) index 1 keeps [a, b] and index 2 keeps [a]; for "/a/b/c/" index 1 keeps
            // [a, b].
            var length = IsAbsolute() ? _folders.Count - index : _folders.Count - index + 1;
            parts = new string[length];
        }
        else
        {
            // A negative index keeps that many leading folders, e.g. -1 on "/a/b/c" gives "/a/".
            var length = Math.Abs(index);

            if (length > GetSegmentCount())
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678642720), index,
                                                      string.Format(StringTable.Lookup(678642749), index, GetKindLabel(), GetSegmentCount()));

            if (length == GetSegmentCount())
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678642778), index,
                                                      string.Format(StringTable.Lookup(678642775), index, GetSegmentCount(), GetKindLabel()));

            parts = new string[length];
        }

        // Copies from the front of the folder list and builds a folder-only name with the default
        // '/' separator, not this instance's separator.
        for (var position = 0; position < parts.Length; position++)
            parts[position] = _folders[position];

        return new HierarchyName(parts, true);
    }

    /// <summary>
    /// Replaces the extension of the last segment.
    /// </summary>
    /// <param name="newExtension">The new extension, with or without a leading dot; empty removes the extension.</param>
    /// <returns>A new <see cref="HierarchyName"/>, or this instance when nothing changes.</returns>
    public HierarchyName WithSegment(string newExtension)
    {
        // Folder-only names, Empty included, have no last segment to change.
        if (IsAbsolute())
            throw new InvalidOperationException(string.Format(StringTable.Lookup(678648790), FullPath()));

        var fileName = GetLastSegment();
        var baseName = fileName;
        var extension = string.Empty;
        var hasExtension = false;

        // Scans backwards for the last dot: "file.tar.gz" splits into base "file.tar" and
        // extension "gz"; a trailing dot, as in "name.", is cut from the base but leaves
        // hasExtension false; with no dot the whole name stays the base.
        var index = fileName.Length;
        while (--index >= 0)
        {
            if (fileName[index] != '.')
                continue;

            if (index != fileName.Length - 1)
            {
                extension = fileName.Substring(index + 1, fileName.Length - index - 1);
                hasExtension = true;
            }
            baseName = fileName.Substring(0, index);
            break;
        }

        // A blank new extension removes the current one; a name without an extension, including
        // one ending in a dot, is returned unchanged.
        if (string.IsNullOrWhiteSpace(newExtension))
        {
            if (!hasExtension)
                return this;
            return new HierarchyName(GetSeparator(), _folders, baseName);
        }

        // One leading dot is dropped, so ".csv" and "csv" both compare and append as "csv".
        var trimmedExtension = newExtension[0] == '.' ? newExtension.Substring(1) : newExtension;

        // A case-sensitive match with the current extension returns this instance with no new
        // allocation.
        if (hasExtension && string.Equals(extension, trimmedExtension, StringComparison.Ordinal))
            return this;

        // The check runs on the untrimmed argument against the platform's invalid file-name
        // characters.
        var invalidIndex = newExtension.IndexOfAny(Path.GetInvalidFileNameChars());
        if (invalidIndex >= 0)
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678648688), newExtension,
                                                  string.Format(StringTable.Lookup(678648653), newExtension, newExtension[invalidIndex],
                                                                (int)newExtension[invalidIndex], invalidIndex));

        // The same folder list object is passed on, and the base name is joined to the new
        // extension with a looked-up string.
        return new HierarchyName(GetSeparator(), _folders, baseName + StringTable.Lookup(678439653) + trimmedExtension);
    }

    /// <summary>
    /// Returns this name as a folder-only name.
    /// </summary>
    public HierarchyName GetParent()
    {
        // Folder-only names, Empty included, come back as they are.
        if (IsAbsolute())
            return this;

        NonEmptyList2<string> folders;
        // The last segment becomes a trailing folder: "/a/b/c" becomes "/a/b/c/" and "/c" becomes
        // "/c/".
        if (GetSegmentCount() > 1)
        {
            folders = new NonEmptyList2<string>(_folders);
            folders.Append(GetLastSegment());
        }
        else
            folders = new NonEmptyList2<string>(GetLastSegment());

        return new HierarchyName(GetSeparator(), folders, null);
    }

    /// <summary>
    /// Determines whether two names are equal, ignoring case.
    /// </summary>
    public static bool AreEqual(HierarchyName a, HierarchyName b)
    {
        // Names are equal when they are the same reference, or both non-null with the same
        // folder-only flag, the same count and every segment equal ignoring case, compared from
        // the start through negative indexes.
        if (ReferenceEquals(a, b))
            return true;

        if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            return false;

        if (a.IsAbsolute() != b.IsAbsolute())
            return false;

        if (a.GetSegmentCount() != b.GetSegmentCount())
            return false;

        var count = a.GetSegmentCount();
        for (var level = 1; level <= count; level++)
        {
            if (!string.Equals(a[-level], b[-level], StringComparison.OrdinalIgnoreCase))
                return false;
        }

        return true;
    }

    public bool Equals(HierarchyName obj)
    {
        return AreEqual(this, obj);
    }

    public override bool Equals(object obj)
    {
        return AreEqual(this, obj as HierarchyName);
    }

    int IComparable.CompareTo(object obj)
    {
        return Compare(this, obj as HierarchyName);
    }

    public int CompareTo(HierarchyName other)
    {
        return Compare(this, other);
    }

    /// <summary>
    /// Compares the first count segments from the start and reduces each result to -1, 0 or 1.
    /// </summary>
    private static int CompareSegments(HierarchyName first, HierarchyName second, int count)
    {
        for (var level = 1; level <= count; level++)
        {
            var result = NaturalStringComparer.CompareNatural(first[-level], second[-level]);
            if (result < 0)
                return -1;
            if (result > 0)
                return 1;
        }
        return 0;
    }

    /// <summary>
    /// Compares two names segment by segment using natural string ordering.
    /// </summary>
    public static int Compare(HierarchyName first, HierarchyName second)
    {
        // Null and Empty sort before everything else; every branch returns only -1, 0 or 1, which
        // the < and > operators rely on.
        if (ReferenceEquals(first, second))
            return 0;

        if (ReferenceEquals(first, null))
            return -1;

        if (ReferenceEquals(second, null))
            return 1;

        if (first.IsEmpty() && second.IsEmpty())
            return 0;

        if (first.IsEmpty())
            return -1;

        if (second.IsEmpty())
            return 1;

        int result;

        // Two folder-only names: the shared leading folders decide, then the shorter name comes
        // first, e.g. "/a/" before "/a/b/".
        if (first.IsAbsolute() && second.IsAbsolute())
        {
            result = CompareSegments(first, second, Math.Min(first.GetSegmentCount(), second.GetSegmentCount()));
            if (result != 0)
                return result;

            if (first.GetSegmentCount() < second.GetSegmentCount())
                return -1;
            if (first.GetSegmentCount() > second.GetSegmentCount())
                return 1;
            return 0;
        }

        // Two names with last segments: the common folders decide first, then the name with more
        // segments sorts first, then the last segments are compared; e.g. "/a/b/x" comes before
        // "/a/y" because a matches and 3 > 2.
        if (first.HasLastSegment() && second.HasLastSegment())
        {
            result = CompareSegments(first, second, Math.Min(first.GetSegmentCount(), second.GetSegmentCount()) - 1);
            if (result != 0)
                return result;

            if (first.GetSegmentCount() > second.GetSegmentCount())
                return -1;
            if (first.GetSegmentCount() < second.GetSegmentCount())
                return 1;

            result = NaturalStringComparer.CompareNatural(first.GetLastSegment(), second.GetLastSegment());
            if (result < 0)
                return -1;
            if (result > 0)
                return 1;
            return 0;
        }

        // Same count with only one side folder-only: the segments before the last decide, and on a
        // tie the folder-only name sorts first.
        if (first.GetSegmentCount() == second.GetSegmentCount())
        {
            result = CompareSegments(first, second, first.GetSegmentCount() - 1);
            if (result != 0)
                return result;

            return first.IsAbsolute() ? -1 : 1;
        }

        // Different counts and kinds: segments before the common depth decide, then the segment at
        // that depth; e.g. folder "/a/" against "/a/b" compares nothing, sees the folder is
        // shallower and "a" equals "a", and returns -1, so a folder precedes names inside it.
        var common = Math.Min(first.GetSegmentCount(), second.GetSegmentCount());
        result = CompareSegments(first, second, common - 1);
        if (result != 0)
            return result;

        var firstSegment = first[-common];
        var secondSegment = second[-common];

        // First has a last segment: when it is the deeper one, its segment at the common depth
        // must sort strictly lower for it to come first; when shallower it always comes after.
        if (first.HasLastSegment())
        {
            if (first.GetSegmentCount() > second.GetSegmentCount())
                return NaturalStringComparer.CompareNatural(firstSegment, secondSegment) < 0 ? -1 : 1;
            return 1;
        }

        // First is folder-only: when shallower it comes first unless its segment at the common
        // depth sorts higher; when deeper it always comes first.
        if (first.GetSegmentCount() < second.GetSegmentCount())
            return NaturalStringComparer.CompareNatural(firstSegment, secondSegment) > 0 ? 1 : -1;

        return -1;
    }

    public static bool operator ==(HierarchyName a, HierarchyName b)
    {
        return AreEqual(a, b);
    }

    public static bool operator !=(HierarchyName a, HierarchyName b)
    {
        return !AreEqual(a, b);
    }

    public static bool operator >(HierarchyName a, HierarchyName b)
    {
        return Compare(a, b) == 1;
    }

    public static bool operator <(HierarchyName a, HierarchyName b)
    {
        return Compare(a, b) == -1;
    }

    /// <summary>
    /// Returns the full path of this instance.
    /// </summary>
    public override string ToString()
    {
        return FullPath();
    }

    /// <summary>
    /// XOR of upper-cased segment hashes, so names differing only in letter case hash alike, and
    /// segment order does not change the result.
    /// </summary>
    public override int GetHashCode()
    {
        if (IsEmpty())
            return 0;

        if (_folders == null)
            return _fileName.ToUpperInvariant().GetHashCode();

        var hash = 0;
        foreach (var folder in _folders)
            hash ^= folder.ToUpperInvariant().GetHashCode();

        if (_fileName != null)
            hash ^= _fileName.ToUpperInvariant().GetHashCode();

        return hash;
    }

    /// <summary>
    /// The clone shares the same folder list object rather than a copy, and rebuilds its cached
    /// texts on demand.
    /// </summary>
    public HierarchyName Clone()
    {
        return new HierarchyName(_separator, _folders, _fileName);
    }

    object ICloneable.Clone()
    {
        return Clone();
    }

    /// <summary>
    /// Empty yields the separator alone and a lone last segment yields separator plus segment;
    /// otherwise the folders are written after a leading separator and followed by a trailing one,
    /// then by the last segment if present.
    /// </summary>
    private static string BuildPath(HierarchyName name)
    {
        if (name.IsEmpty())
            return name.GetSeparatorText();

        if (name.IsAbsolute())
        {
            var builder = StringBuilderPool.RentBuilder();
            using (var writer = new StringWriter(builder))
            {
                writer.Write(name.GetSeparator());
                // The formatter delegate is created on first use and kept in a static field:
                // folder-only names use FormatSegment, names with a last segment use
                // FormatSegmentReversed.
                name._folders.WriteTo(ComparerCache.ForwardComparer ??
                                      (ComparerCache.ForwardComparer = new NonEmptyList2<string>.ItemFormatter(ComparerCache.Instance.FormatSegment)),
                                      writer, name.GetSeparatorText());
                writer.Write(name.GetSeparator());
                writer.Flush();
            }
            return StringBuilderPool.ReturnBuilder(builder);
        }

        if (name._folders == null)
            return name.GetSeparatorText() + name._fileName;

        var pathBuilder = StringBuilderPool.RentBuilder();
        using (var writer = new StringWriter(pathBuilder))
        {
            writer.Write(name.GetSeparator());
            name._folders.WriteTo(ComparerCache.ReverseComparer ??
                                  (ComparerCache.ReverseComparer = new NonEmptyList2<string>.ItemFormatter(ComparerCache.Instance.FormatSegmentReversed)),
                                  writer, name.GetSeparatorText());
            writer.Write(name.GetSeparator());
            writer.Write(name._fileName);
            writer.Flush();
        }
        return StringBuilderPool.ReturnBuilder(pathBuilder);
    }

    /// <summary>
    /// Gets the folders that both names share from the start.
    /// </summary>
    public static HierarchyName GetCommonAncestor(HierarchyName first, HierarchyName second)
    {
        if (first == null)
            throw new ArgumentNullException(StringTable.Lookup(678648519));

        if (second == null)
            throw new ArgumentNullException(StringTable.Lookup(678648540));

        // Empty on either side gives Empty; equal names, ignoring case, return first itself, which
        // may still have a last segment.
        if (first.IsEmpty() || second.IsEmpty())
            return Empty;

        if (first == second)
            return first;

        var count = Math.Min(first.GetSegmentCount(), second.GetSegmentCount());
        // After the loop, level is the 1-based position of the first differing segment among all
        // but the last common position, or count when they all match.
        var level = 1;
        for (; level <= count - 1; level++)
        {
            if (!string.Equals(first[-level], second[-level], StringComparison.OrdinalIgnoreCase))
                break;
        }

        // The final common segment counts only when the shorter side is folder-only. Example:
        // "/a/b/" and "/a/b/c" share a and b.
        if (level == count && first.GetSegmentCount() != second.GetSegmentCount())
        {
            if ((first.GetSegmentCount() < second.GetSegmentCount() ? first : second).IsAbsolute())
            {
                if (string.Equals(first[-count], second[-count], StringComparison.OrdinalIgnoreCase))
                    level++;
            }
        }

        // No shared segment gives Empty; otherwise the first level - 1 segments of first form a
        // folder-only result, e.g. "/a/b/x" and "/a/c" give "/a/".
        if (level == 1)
            return Empty;

        var parts = new string[level - 1];
        for (var index = 0; index < parts.Length; index++)
            parts[index] = first[-(index + 1)];

        return new HierarchyName(parts, true);
    }

    /// <summary>
    /// Appends <paramref name="child"/> to the folder name <paramref name="parent"/>.
    /// </summary>
    public static HierarchyName Combine(HierarchyName parent, HierarchyName child)
    {
        // The parent must be folder-only and the child non-empty; an Empty parent returns the
        // child instance itself.
        if (parent == null)
            throw new ArgumentNullException(StringTable.Lookup(678648361));

        if (child == null)
            throw new ArgumentNullException(StringTable.Lookup(678648358));

        if (parent.HasLastSegment())
            throw new ArgumentException(string.Format(StringTable.Lookup(678648371), parent.FullPath()), StringTable.Lookup(678648440));

        if (child.IsEmpty())
            throw new ArgumentException(StringTable.Lookup(678648437), StringTable.Lookup(678648247));

        if (parent.IsEmpty())
            return child;

        // Segments are joined from the start; the result keeps the child's kind and the parent's
        // separator, e.g. "/a/" plus "b/c" gives "/a/b/c" with c as the last segment.
        var parts = new string[parent.GetSegmentCount() + child.GetSegmentCount()];
        var position = 0;

        for (var level = 1; level <= parent.GetSegmentCount(); level++)
            parts[position++] = parent[-level];

        for (var level = 1; level <= child.GetSegmentCount(); level++)
            parts[position++] = child[-level];

        return new HierarchyName(parts, child.IsAbsolute(), parent.GetSeparator());
    }
    #endregion

    [Serializable]
    private sealed partial class ComparerCache
    {
        /// <summary>
        /// Formatter delegates shared by all instances and filled lazily in BuildPath.
        /// </summary>
        public static NonEmptyList2<string>.ItemFormatter ForwardComparer;

        public static NonEmptyList2<string>.ItemFormatter ReverseComparer;

        public static readonly ComparerCache Instance = new ComparerCache();
    }
}
