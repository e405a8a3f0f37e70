using GalnoRas.Parser.Data;
using System.Collections.Generic;

/// <summary>
/// The metadata extender.
/// </summary>
internal static class MetadataHelpers
{
    /// <summary>
    /// Add metadata item.
    /// </summary>
    /// <param name="metadata">The metadata</param>
    /// <param name="name">The item name</param>
    /// <param name="value">The item value</param>
    /// <returns>The new metadata.</returns>
    public static IList<MetadataItem> AddMetadataItem(IList<MetadataItem> metadata, string name, object value)
    {
        // A null list is replaced by a new one, so callers must keep the returned list. Duplicate
        // names are appended, not replaced.
        var items = metadata ?? new List<MetadataItem>();
        // A null value throws NullReferenceException from ToString.
        items.Add(new MetadataItem(name, value.ToString()));
        return items;
    }

    /// <summary>
    /// Try to get metadata boolean value.
    /// </summary>
    /// <param name="info">The document information.</param>
    /// <param name="metadataName">The metadata name.</param>
    /// <returns>The metadata value if found, null otherwise.</returns>
    public static bool? GetBooleanMetadata(XmlTag info, string metadataName)
    {
        var metadata = info.FindItem(metadataName);
        if (metadata != null)
        {
            // Only "true" or "false" are accepted, ignoring case. Values such as "1" or "yes" give
            // null, the same as a missing item.
            if (bool.TryParse(metadata.Value, out bool intValue))
            {
                return intValue;
            }
        }

        return null;
    }
    
    /// <summary>
    /// Try to get metadata int32 value.
    /// </summary>
    /// <param name="info">The document information.</param>
    /// <param name="metadataName">The metadata name.</param>
    /// <returns>The metadata value if found, null otherwise.</returns>
    public static int? GetIntegerMetadata(XmlTag info, string metadataName)
    {
        var metadata = info.FindItem(metadataName);
        if (metadata != null)
        {
            // Parsed with the current culture. A non-integer or out-of-range value gives null, the
            // same as a missing item.
            if (int.TryParse(metadata.Value, out int intValue))
            {
                return intValue;
            }
        }

        return null;
    }
}
