/*
 * Defines three integer constants, 0 through 2, each marked so debuggers do not display it.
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

internal enum PhaseKind : int
{
    /// <summary>
    /// As value 0, this is what default(PhaseKind) and any unassigned field of this type hold.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    PhaseKindValue0 = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    PhaseKindValue1 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    PhaseKindValue2 = 2
}
