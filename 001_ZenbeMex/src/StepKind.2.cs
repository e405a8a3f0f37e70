/*
 * Defines six integer constants, 0 through 5 in declaration order with no gaps or repeated values,
 * each marked so debuggers do not display it.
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

internal enum StepKind : int
{
    /// <summary>
    /// As value 0, this is what default(StepKind) and any unassigned field hold; casting 6 or
    /// higher gives a value with no name.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    StepKindValue0 = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    StepKindValue1 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    StepKindValue2 = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    StepKindValue3 = 3,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    StepKindValue4 = 4,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    StepKindValue5 = 5
}
