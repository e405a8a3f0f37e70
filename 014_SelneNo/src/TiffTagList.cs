/*
 * Builds the sorted set of TIFF tags to write: a common base set plus either tile tags or strip
 * tags, chosen once in the constructor.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Tiff.Enums;

internal class TiffTagList : ITagProvider
{
    private readonly TiffTags[] tags;

    public TiffTagList(bool tiled)
    {
        var tagsList = new List<TiffTags>() {
            TiffTags.ImageWidth, TiffTags.ImageLength, TiffTags.Compression, TiffTags.Photometric, TiffTags.BitsPerSample, TiffTags.SamplesPerPixel,
            TiffTags.ExtraSamples, TiffTags.ColorMap, TiffTags.ResolutionUnit, TiffTags.Xresolution, TiffTags.Yresolution
        };
        if (tiled) // for tiled
        {
            tagsList.Add(TiffTags.TileWidth);
            tagsList.Add(TiffTags.TileLength);
            tagsList.Add(TiffTags.TileOffsets);
            tagsList.Add(TiffTags.TileByteCounts);
        }
        else // not tiled
        {
            tagsList.Add(TiffTags.RowsPerStrip);
            tagsList.Add(TiffTags.StripOffsets);
            tagsList.Add(TiffTags.StripByteCounts);
        }

        // Sorting with the enum's CompareTo orders the tags by their numeric value.
        tagsList.Sort((TiffTags a, TiffTags b) => a.CompareTo(b));
        this.tags = tagsList.ToArray();
    }

    /// <summary>
    /// The same array is returned on every call, so changing its elements changes this instance's
    /// tags.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public TiffTags[] GetTags()
    {
        return this.tags;
    }
}
