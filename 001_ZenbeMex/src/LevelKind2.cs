/*
 * Defines five byte-sized constants, 1 through 5, each marked so debuggers do not display it.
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

internal enum LevelKind2 : byte
{
    /// <summary>
    /// No member is 0, so default(LevelKind2) and any unassigned field hold a value with no name,
    /// and ToString on it gives "0".
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    LevelKindValue1 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    LevelKindValue2 = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    LevelKindValue3 = 3,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    LevelKindValue4 = 4,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    LevelKindValue5 = 5
}
