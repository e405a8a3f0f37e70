/*
 * Defines five 16-bit unsigned constants, 0 through 4, each marked so debuggers do not display it.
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

internal enum SlotKind : ushort
{
    /// <summary>
    /// As value 0, this is what default(SlotKind) and any unassigned field hold; any ushort above 4
    /// cast to this type has no name.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    SlotKindValue0 = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    SlotKindValue1 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    SlotKindValue2 = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    SlotKindValue3 = 3,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    SlotKindValue4 = 4
}
