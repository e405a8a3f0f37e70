/*
 * Represents a TIFF image file directory: its offset and the tag list taken from a tree node's
 * owner, with lookups by tag id and comparisons. Equality is decided by tag content, regardless of
 * tag order. HasAllEntries checks that this directory agrees with another tag list, tolerating
 * differences in StripOffsets and the EXIF and GPS pointer tags.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Formats.Image;

/// <summary>
/// Directory of TIFF tags.
/// </summary>
internal sealed class TiffIfd2 : IEquatable<TiffIfd2>
{
    /// <summary>
    /// Holds the list GetTags returned; GetEntries hands out this same list.
    /// </summary>
    readonly List<TiffTag2> _tags;
    long _offset;

    internal TiffIfd2(TreeNode4 tiffIfd)
    {
        // The offset must fit the 0..uint.MaxValue range, and the directory must hold at least one
        // tag.
        Guard.ThrowIfOutOfRange(tiffIfd.Offset(), 0d, uint.MaxValue, "offset");
        Guard.ThrowIfOutOfRange(tiffIfd.Owner().GetTags().Count, 1d, uint.MaxValue, "numOfTags");

        _offset = tiffIfd.Offset();
        _tags = tiffIfd.Owner().GetTags();
    }

    public long GetOffset()
    {
        return _offset;
    }

    /// <summary>
    /// Gets the number of entries.
    /// </summary>
    public int GetEntryCount()
    {
        return _tags.Count;
    }

    internal List<TiffTag2> GetEntries()
    {
        return _tags;
    }

    internal void SetOffset(long value)
    {
        if (value < 0) throw new ArgumentOutOfRangeException("value");
        _offset = value;
    }

    #region Overrides of Object and value types

    public bool Equals(TiffIfd2 other)
    {
        if (other == null)
        {
            return false;
        }

        // Counts must match. Then every tag needs a same-id tag in other that Equals it, so order
        // does not matter. With duplicate ids, FindTag sees only the first match.
        if (GetEntryCount() != other.GetEntryCount())
        {
            return false;
        }

        foreach (var tag in _tags)
        {
            var otherTag = other.FindTag(tag.GetTagId());
            if (otherTag == null)
            {
                return false;
            }            

            if (!tag.Equals(otherTag))
            {
                return false;
            }        
        }

        // returns true if all tags are equal
        return true;
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as TiffIfd2);
    }

    public override int GetHashCode()
    {
        // The hash uses only the tag count, which agrees with Equals because equal directories
        // have equal counts.
        return GetEntryCount();
    }

    #endregion

    #region Public methods

    internal bool ContainsTag(TiffTagID tagId)
    {
        return IndexOfTag(tagId) > -1;
    }

    internal int IndexOfTag(TiffTagID tagId)
    {
        // FindIndex returns -1 when no tag has the id, which ContainsTag relies on.
        return _tags.FindIndex((tag) => tag.GetTagId() == tagId);
    }

    internal TiffTag2 FindTag(TiffTagID tagId)
    {
        return _tags.Find((tag) => tag.GetTagId() == tagId);
    }

    internal static bool HasAllEntriesOf(TiffIfd2 classic, TiffIfd2 capabilities)
    {
        // Checks classic against every tag of capabilities.
        var original = capabilities.GetEntries();
        return classic.HasAllEntries(original);
    }

    internal bool HasAllEntries(List<TiffTag2> original)
    {
        foreach (var tag in original)
        {
            var originalTag = FindTag(tag.GetTagId());
            // Fails only when both lists have the tag id, the values differ, and the tag is not
            // StripOffsets, ExifIfd or GpsIfd. A tag absent from this directory is accepted.
            if (originalTag != null && (!originalTag.Equals(tag) && tag.GetTagId() != TiffTagID.StripOffsets && tag.GetTagId() != TiffTagID.ExifIfd && tag.GetTagId() != TiffTagID.GpsIfd))
            {
                return false;
            }
        }

        return true;
    }

    #endregion Public methods
}
