using System;
using System.Collections.Generic;

using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;

internal static class TiffEntryHelper
{
    /// <summary>
    /// Gets the tags with the specified identifier.
    /// </summary>
    /// <param name="tags">The tags.</param>
    /// <param name="tagId">The tag identifier.</param>
    /// <returns>Returns the tags with the specified identifier.</returns>
    public static List<TiffDataType> FilterByTag(IEnumerable<TiffDataType> tags, TiffTags tagId)
    {
        // Keeps input order and every duplicate; an empty input gives an empty list, never null.
        if (tags == null)
        {
            throw new ArgumentNullException("tags");
        }

        List<TiffDataType> list = new List<TiffDataType>();
        foreach (TiffDataType tag in tags)
        {
            if (tag.TagId == tagId)
            {
                list.Add(tag);
            }
        }
        return list;
    }

    /// <summary>
    /// Gets the exif entries stored in the tag.
    /// </summary>
    /// <param name="exifTag">The exif tag.</param>
    /// <returns>Returns the converted entries.</returns>
    public static List<VectorPathData> GetEntries(TiffDataType exifTag)
    {
        if (exifTag == null)
        {
            throw new ArgumentNullException("exifTag");
        }

        List<VectorPathData> list = new List<VectorPathData>();
        // A tag without a value yields an empty list rather than an error.
        foreach (TiffEntryValue tag in GetValues(exifTag))
        {
            //only exif tags
            if (TiffEntryFilter.IsExifTag(tag.GetTag()))
            {
                list.Add(TiffEntryConverter.Convert(tag));
            }
        }
        return list;
    }

    /// <summary>
    /// Sets the exif entries of the tag.
    /// </summary>
    /// <param name="exifTag">The exif tag.</param>
    /// <param name="values">The values.</param>
    public static void SetEntries(TiffDataType exifTag, IEnumerable<VectorPathData> values)
    {
        if (exifTag == null)
        {
            throw new ArgumentNullException("exifTag");
        }

        if (values == null)
        {
            throw new ArgumentNullException("values");
        }

        // Each list is de-duplicated on its own before concatenation, with existing values first;
        // the combined list is not filtered again.
        List<TiffEntryValue> list = GetValues(exifTag);
        //remove any exif value that has same unique id
        list = TiffEntryFilter.Distinct(list);
        list.AddRange(TiffEntryFilter.Distinct(values));
        // The whole list is re-serialized and replaces the tag value, so a tag that had no value
        // now holds a byte array.
        exifTag.Value = RecordSerializer.Serialize(list);
    }

    /// <summary>
    /// Gets the tag value.
    /// </summary>
    /// <typeparam name="T">the tag type</typeparam>
    /// <param name="tags">The tags.</param>
    /// <param name="tagId">The tag identifier.</param>
    /// <returns>Return the specified tag instance</returns>
    public static T GetTagValue<T>(IEnumerable<TiffDataType> tags, TiffTags tagId)
        where T : TiffDataType
    {
        if (tags == null)
        {
            throw new ArgumentNullException("tags");
        }

        // Returns the first match in enumeration order; a tag with the right id but another type
        // is skipped, and null means no match.
        foreach (TiffDataType tag in tags)
        {
            if ((tag is T) && (tag.TagId == tagId))
            {
                return (T)tag;
            }
        }
        return null;
    }

    private static List<TiffEntryValue> GetValues(TiffDataType exifTag)
    {
        //it is possible, that there is no values in tiff
        if (exifTag.Value == null)
        {
            return new List<TiffEntryValue>();
        }

        // A non-null value must be a byte array; any other type fails the cast.
        return RecordSerializer.Deserialize((byte[])exifTag.Value);
    }
}
