/*
 * Defines four integer constants, 0 through 3, each marked so debuggers do not display it.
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

internal enum ResultKind : int
{
    /// <summary>
    /// As value 0, this is what default(ResultKind) and any unassigned field of this type hold.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ResultKindValue0 = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ResultKindValue1 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ResultKindValue2 = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ResultKindValue3 = 3
}
