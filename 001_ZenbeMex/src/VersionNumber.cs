/*
 * Packs three byte-sized version parts into one int as 1000 × Major + 100 × Minor + Build.
 */
using System.Diagnostics;

internal struct VersionNumber
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Major;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Minor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Build;

    /// <summary>
    /// For example, 2.3.4 gives 2304. Results stay distinct only while Minor is at most 9 and Build
    /// at most 99, since 1.10.0 and 2.0.0 both give 2000.
    /// </summary>
    public int ToNumber()
    {
        return 1000 * Major + 100 * Minor + Build;
    }
}
