/*
 * Holds export settings as plain fields with fixed defaults; each new instance gets its own GUID
 * string as Id.
 */
using System;

/// <summary>
/// Container for export settings.
/// </summary>
internal sealed class ExportOptions2
{
    internal bool Compressed = false;

    internal uint Checksum;

    internal bool Enabled = true;

    internal bool Verified = false;

    internal int Retries;

    internal long StartOffset;

    internal long Position;

    internal bool Verbose = true;

    internal uint Flags;

    /// <summary>
    /// Evaluated at construction, so every instance carries a distinct generated Id.
    /// </summary>
    internal string Id = Guid.NewGuid().ToString();

    internal long Length;

    internal int Quality = 140;
}
