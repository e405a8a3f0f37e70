/*
 * Record of a name, a kind byte, and marker and entry arrays, each with its own count.
 */
#pragma warning disable 108

internal sealed class ResourceEntryData
{
    string name;

    byte kind;

    MarkerState[] markers;

    int markerCount;

    chi[] entries;

    int entryCount;
}

#pragma warning restore 108
