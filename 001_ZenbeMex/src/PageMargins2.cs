/*
 * Six signed integer page distances: four edges plus header and footer. Nothing here fixes their
 * units or rejects negative values.
 */
using System.Diagnostics;

internal struct PageMargins2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Top;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Bottom;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Left;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Right;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Header;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Footer;
}
