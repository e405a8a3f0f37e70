using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Tiff.PathResources;

internal static class TiffPathRecordFilter
{
    /// <internal>
    /// Determines whether the resource identifier denotes a path record.
    /// </internal>
    public static bool IsPathRecord(short value)
    {
        // Ids 0x7d0-0xbb5 are the path range and 0xbb7 is the closing record; 0xbb6 is
        // deliberately excluded.
        return (value >= 0x7d0 && value <= 0xbb5) || (value == 0xbb7);
    }

    /// <internal>
    /// Determines whether the resource identifier denotes the closing path record.
    /// </internal>
    public static bool IsPathClosingRecord(short value)
    {
        return value == 0xbb7;
    }

    ///<summary>
    /// Prepares the list of path items.
    ///</summary>
    ///<param name="pathSettings">Collection of PathResources.</param>
    ///<returns>Collection of path items.</returns>
    public static List<NamedResource> ToPathItems(IEnumerable<PathResource> pathSettings)
    {
        if (pathSettings == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522756258));
        }

        List<NamedResource> resources = new List<NamedResource>();
        foreach (PathResource pathResource in pathSettings)
        {
            // Order is preserved; each resource becomes exactly one block.
            resources.Add(PathResourceConverter.ToBlock(pathResource));
        }

        return resources;
    }

    ///<summary>
    /// Removes the path records from the resources.
    ///</summary>
    ///<param name="imageResources">Collection of resources.</param>
    ///<returns>Collection of resources without path records.</returns>
    public static List<NamedResource> RemovePathRecords(IEnumerable<NamedResource> imageResources)
    {
        if (imageResources == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522756247));
        }

        List<NamedResource> resources = new List<NamedResource>();
        foreach (NamedResource tagPathResource in imageResources)
        {
            // Every non-path resource is copied in its original order, and the input is never
            // modified.
            if (!IsPathRecord(tagPathResource.GetId()))
            {
                resources.Add(tagPathResource);
            }
        }

        return resources;
    }
}
