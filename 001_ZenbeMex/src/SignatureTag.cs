/*
 * Defines five 32-bit unsigned constants with large, distinct values, each marked so debuggers do
 * not display it.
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

internal enum SignatureTag : uint
{
    /// <summary>
    /// No member is 0, so an unassigned SignatureTag or any uint cast from outside this set has no
    /// name; Enum.IsDefined separates the two cases.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    SignatureTagValue0 = 1835428980U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    SignatureTagValue1 = 1835103334U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    SignatureTagValue2 = 1668052340U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    SignatureTagValue3 = 1648444243U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    SignatureTagValue4 = 1698775891U
}
