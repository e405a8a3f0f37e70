/*
 * Finds TIFF tags by id and moves a tag's byte value to and from a list of coded entries. Entry
 * access decodes the value through EntryCodec, and a null value reads as no entries. ToTagEntries
 * keeps only entries whose codes CodeRanges supports. SetTagValue passes existing entries through
 * CodeRanges.FilterCodes, appends the new ones after them, and reserializes the whole list into
 * the tag.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.Enums;

internal static class TiffTagHelper
{
    public static List<TiffDataType> FindByTag(IEnumerable<TiffDataType> tags, TiffTags tagId)
    {
        // FindByTag returns every match in input order, or an empty list when none match.
        if (tags == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923763287));

        List<TiffDataType> result = new List<TiffDataType>();
        foreach (TiffDataType tag in tags)
        {
            if (tag.TagId == tagId)
                result.Add(tag);
        }
        return result;
    }

    public static List<NamedRecord4> ToTagEntries(TiffDataType tag)
    {
        if (tag == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923763325));

        List<NamedRecord4> result = new List<NamedRecord4>();
        foreach (PsdResource resource in ReadResources(tag))
        {
            if (CodeRanges.IsSupportedCode(resource.ResourceId()))
                result.Add(DataBlockConverter.ToRecord(resource));
        }
        return result;
    }

    public static void SetTagValue(TiffDataType tag, IEnumerable<NamedRecord4> entries)
    {
        if (tag == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923763320));
        if (entries == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923763299));

        List<PsdResource> resources = ReadResources(tag);
        resources = CodeRanges.FilterCodes(resources);
        resources.AddRange(CodeRanges.ConvertEntries(entries));
        tag.Value = EntryCodec.SerializeAll(resources);
    }

    public static T FindByTagAndType<T>(IEnumerable<TiffDataType> tags, TiffTags tagId) where T : TiffDataType
    {
        if (tags == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923763358));

        // Returns the first tag that is of type T and has the id, or null when none match.
        foreach (TiffDataType tag in tags)
        {
            if (tag is T && tag.TagId == tagId)
                return (T)tag;
        }
        return default(T);
    }

    private static List<PsdResource> ReadResources(TiffDataType tag)
    {
        if (tag.Value == null)
            return new List<PsdResource>();
        // A non-null value must be a byte array, or the cast throws InvalidCastException.
        return EntryCodec.DeserializeAll((byte[])tag.Value);
    }
}
