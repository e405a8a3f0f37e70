/*
 * Describe formats identifier, flags and length with a looked-up format string, then appends each
 * entry's FormatVersion text joined by a looked-up separator.
 */
using System;

/// <internal/>
internal sealed class ColorPaletteRecord3
{
    public uint identifier;
    public byte flags;
    public uint reserved;
    public uint length;
    public uint checksum;
    public VersionInfo2[] entries;

    public string Describe()
    {
        var val = string.Format(StringTable.GetString(1523032080), identifier, flags, length);
        return val + string.Join(StringTable.GetString(1522931367), Array.ConvertAll<VersionInfo2, string>(entries, x => x.FormatVersion()));
    }
}
