/*
 * Finds standard profiles by an image format's GUID, using a table built once from
 * GetStandardProfiles and keyed by device GUID.
 */
using System.Collections;

internal static class ValueLookup
{
    private static readonly Hashtable profiles;

    static ValueLookup()
    {
        profiles = new Hashtable();
        foreach (ProfileInfo current in ProfileInfo.GetStandardProfiles())
        {
            // A later profile with the same GUID overwrites an earlier one.
            profiles[current.GetDeviceGuid()] = current;
        }
    }

    public static ProfileInfo FindValue(ImageFormatId format)
    {
        // The Hashtable indexer returns null for an unknown GUID, so an unmatched format yields
        // null.
        return (ProfileInfo)profiles[format.GetGuid()];
    }
}
