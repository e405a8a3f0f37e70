/*
 * Defines twelve named integer constants, each marked so debuggers do not display it, running from
 * 0 to 10. The last two names share a value, so there are eleven distinct values.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Dynamic;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

internal enum IndexKind : int
{
    /// <summary>
    /// Zero is the default of any unassigned IndexKind.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IndexKindValue00 = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IndexKindValue01 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IndexKindValue02 = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IndexKindValue03 = 3,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IndexKindValue04 = 4,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IndexKindValue05 = 5,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IndexKindValue06 = 6,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IndexKindValue07 = 7,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IndexKindValue08 = 8,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IndexKindValue09 = 9,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IndexKindValue10 = 10,
    /// <summary>
    /// IndexKindValue11 repeats IndexKindValue10's value of 10, so the two compare equal, cannot
    /// both be case labels in one switch, and ToString on 10 yields one of the two names.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IndexKindValue11 = 10
}
