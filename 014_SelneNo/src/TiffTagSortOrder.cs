/*
 * Builds the list of TIFF tags to write, sorted by the numeric value of the TiffTags enum: eleven
 * image-description tags plus either four tile tags or three strip tags, chosen by useTiles. The
 * array is built once in the constructor, and GetTags returns that same array on every call, so a
 * caller that changes it changes what later callers see.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Tiff.Enums;

internal class TiffTagSortOrder : ITiffTagSource
{
    private readonly TiffTags[] tags;

    public TiffTagSortOrder(bool useTiles)
    {
        List<TiffTags> tagList = new List<TiffTags>
            {
                TiffTags.ImageWidth,
                TiffTags.ImageLength,
                TiffTags.Compression,
                TiffTags.Photometric,
                TiffTags.BitsPerSample,
                TiffTags.SamplesPerPixel,
                TiffTags.ExtraSamples,
                TiffTags.ColorMap,
                TiffTags.ResolutionUnit,
                TiffTags.Xresolution,
                TiffTags.Yresolution,
            };
        if (useTiles)
        {
            tagList.Add(TiffTags.TileWidth);
            tagList.Add(TiffTags.TileLength);
            tagList.Add(TiffTags.TileOffsets);
            tagList.Add(TiffTags.TileByteCounts);
        }
        else
        {
            tagList.Add(TiffTags.RowsPerStrip);
            tagList.Add(TiffTags.StripOffsets);
            tagList.Add(TiffTags.StripByteCounts);
        }

        var sorted = tagList;
        // The comparison delegate is created lazily and cached statically; if two constructors
        // race here, each may create one, but both wrap the same Compare method.
        Comparison<TiffTags> comparison = TagComparerHolder.cachedComparison;
        if (comparison == null)
        {
            comparison = new Comparison<TiffTags>(TagComparerHolder.instance.Compare);
            TagComparerHolder.cachedComparison = comparison;
        }

        sorted.Sort(comparison);
        tags = tagList.ToArray();
    }

    public TiffTags[] GetTags()
    {
        var source = this;
        TiffTags[] result = source.tags;
        return result;
    }

    [Serializable]
    private sealed class TagComparerHolder
    {
        public static Comparison<TiffTags> cachedComparison;
        public static readonly TagComparerHolder instance = new TagComparerHolder();

        internal int Compare(TiffTags first, TiffTags second)
        {
            TiffTags other = second;
            // Enum CompareTo orders by the underlying numeric value.
            int result = first.CompareTo(other);
            return result;
        }
    }
}
