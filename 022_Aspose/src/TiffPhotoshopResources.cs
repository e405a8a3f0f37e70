/*
 * Reads and replaces the Photoshop resource blocks held in a TiffOptions' tags. Reading collects
 * blocks from each tag selected with TiffTags.PhotoshopResources, and writing works on a copy of
 * the tag list that is then assigned back.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.ImageOptions;

internal sealed class TiffPhotoshopResources
{
    private readonly TiffOptions _options;

    public TiffPhotoshopResources(TiffOptions options)
    {
        if (options == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109700790));
        }

        _options = options;
    }

    public List<VectorPathData> GetResourceBlocks()
    {
        List<VectorPathData> blocks = new List<VectorPathData>();
        // Blocks from several tags are concatenated in tag order; no matching tags yield an empty
        // list.
        foreach (TiffDataType tag in GetPhotoshopTags())
        {
            blocks.AddRange(mg.isz(tag));
        }

        return blocks;
    }

    public void SetResourceBlocks(List<VectorPathData> blocks)
    {
        if (blocks == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109700797));
        }

        // Tags is copied into a new list and written back as a new array, so changes reach the
        // options only through the final assignment.
        List<TiffDataType> tags = new List<TiffDataType>(_options.Tags);
        aqu resourceTag = mg.isz(tags, TiffTags.PhotoshopResources);
        mg.isz((TiffDataType)resourceTag, (IEnumerable<VectorPathData>)blocks);
        _options.Tags = tags.ToArray();
    }

    private IEnumerable<TiffDataType> GetPhotoshopTags()
    {
        return mg.isz((IEnumerable<TiffDataType>)_options.Tags, TiffTags.PhotoshopResources);
    }
}
