/*
 * Exposes the path resources held in the Photoshop-resources tags of a TiffOptions object, reading
 * them across all such tags and writing them back through a rebuilt tag array.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.PathResources;
using SelneNo.ImageOptions;

[Configuration(FormatKind.Serializable)]
internal sealed class PhotoshopPathResources {
    [Serialized]
    private TiffOptions options;
    [DefaultConstructor]
    private PhotoshopPathResources()
    {
    }
    public PhotoshopPathResources(TiffOptions options)
    {
        if (options == null)
            throw new ArgumentNullException(StringTable.GetString(1522754625));
        this.options = options;
    }
    public List<PathResource> GetPathResources()
    {
        List<PathResource> list = new List<PathResource>();
        // Resources are concatenated in tag order, so options with no such tag yield an empty
        // list.
        foreach (TiffDataType tag in this.GetPhotoshopTags())
            list.AddRange(TiffTagFilter.GetPathResources(tag));
        return list;
    }

    public void SetPathResources(List<PathResource> value)
    {
        if (value == null)
            throw new ArgumentNullException(StringTable.GetString(1522754634));
        // The tags are copied into a list for editing, so the final assignment to options.Tags is
        // what makes the change take effect.
        List<TiffDataType> list = new List<TiffDataType>(this.options.Tags);
        TiffTagFilter.SetPathResources(TiffTagFilter.cgqo(list, TiffTags.PhotoshopResources), value);
        this.options.Tags = list.ToArray();
    }

    private IEnumerable<TiffDataType> GetPhotoshopTags()
    {
        return TiffTagFilter.FilterByTag(this.options.Tags, TiffTags.PhotoshopResources);
    }
}
