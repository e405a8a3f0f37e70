/*
 * Defines two integer constants, 1 and 2, each marked so debuggers do not display it.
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

internal enum ModeKind2 : int
{
    /// <summary>
    /// No member is 0, so an unassigned ModeKind2 holds a value with no name.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ModeKindValue1 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ModeKindValue2 = 2
}
