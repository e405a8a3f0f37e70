using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.PathResources;
using SelneNo.FileFormats.Tiff;

/// <summary>
/// Filters tiff tags and handles their path resources.
/// </summary>
internal static class TiffTagFilter
{
    /// <summary>
    /// Gets the tough tiff tag.
    /// </summary>
    /// <param name="aTiffTiffDataTypelist">A tiff data type list.</param>
    /// <param name="aToughTiffTag">A tough tiff tag.</param>
    /// <returns>The list of typed tiff tags.</returns>
    /// <exception cref="ArgumentNullException">Source tiff data type list is null.</exception>
    public static List<TiffDataType> FilterByTag(IEnumerable<TiffDataType> aTiffTiffDataTypelist, TiffTags aToughTiffTag)
    {
        if (aTiffTiffDataTypelist == null)
        {
            throw new ArgumentNullException("aTiffTiffDataTypelist");
        }

        var list = new List<TiffDataType>();
        foreach (var entry in aTiffTiffDataTypelist)
        {
            if (entry.TagId == aToughTiffTag)
            {
                list.Add(entry);
            }
        }

        return list;
    }

    /// <summary>
    /// Gets the tough photoshop tiff image resource paths.
    /// </summary>
    /// <param name="tiffDataTypeEntry">The tiff data type entry.</param>
    /// <returns>The list of photoshop tiff image resource paths.</returns>
    /// <exception cref="ArgumentNullException">Source tiff data type entry is null.</exception>
    public static List<PathResource> GetPathResources(TiffDataType tiffDataTypeEntry)
    {
        if (tiffDataTypeEntry == null)
        {
            throw new ArgumentNullException("tiffDataTypeEntry");
        }

        var listOfResources = new List<PathResource>();

        foreach (var tiffPathRecord in GetPathRecords(tiffDataTypeEntry))
        {
            if (TiffPathRecordFilter.IsPathRecord(tiffPathRecord.GetId()))
            {
                listOfResources.Add(PathResourceConverter.ToPathResource(tiffPathRecord));
            }
        }
        return listOfResources;
    }

    /// <summary>
    /// Sets the tough photoshop tiff image resource paths.
    /// </summary>
    /// <param name="aTiffDataType">A tiff data type.</param>
    /// <param name="aListOfResources">A list resources.</param>
    /// <exception cref="ArgumentNullException">Source tiff data type is null.</exception>
    /// <exception cref="ArgumentNullException">List resources is null.</exception>
    public static void SetPathResources(TiffDataType aTiffDataType, IEnumerable<PathResource> aListOfResources)
    {
        if (aTiffDataType == null)
        {
            throw new ArgumentNullException("aTiffDataType");
        }

        if (aListOfResources == null)
        {
            throw new ArgumentNullException("aListOfResources");
        }

        var imageResources = GetPathRecords(aTiffDataType);

        imageResources = TiffPathRecordFilter.RemovePathRecords(imageResources);
        imageResources.AddRange(TiffPathRecordFilter.ToPathItems(aListOfResources));
        aTiffDataType.Value = EntrySerializer.SerializeAll(imageResources);
    }

    /// <summary>
    /// Gets the typed tough tiff tag.
    /// </summary>
    /// <typeparam name="T">The tiff data type class.</typeparam>
    /// <param name="aTiffDataTypeList">A tiff data type list.</param>
    /// <param name="aToughTiffTag">A tough tiff tag.</param>
    /// <returns>The typed tiff tag.</returns>
    /// <exception cref="ArgumentNullException">Source tiff data type list is null.</exception>
    public static T FindFirstOfType<T>(IEnumerable<TiffDataType> aTiffDataTypeList, TiffTags aToughTiffTag) where T : TiffDataType
    {
        if (aTiffDataTypeList == null)
        {
            throw new ArgumentNullException("aTiffDataTypeList");
        }

        foreach (var entry in aTiffDataTypeList)
        {
            if (entry is T && (entry.TagId == aToughTiffTag))
            {
                return (T)entry;
            }
        }
        return null;
    }

    /// <summary>
    /// Gets the tiff path records.
    /// </summary>
    /// <param name="aTiffDataType">A tiff data type.</param>
    /// <returns>The list of tiff path records.</returns>
    private static List<NamedResource> GetPathRecords(TiffDataType aTiffDataType)
    {
        if (aTiffDataType.Value == null)
        {
            return new List<NamedResource>();
        }
        return EntrySerializer.Deserialize((byte[])aTiffDataType.Value);
    }
}
