/*
 * Defines three integer constants, 4, 11 and 22, each marked so debuggers do not display it.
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

    internal enum SizeKind : int
    {
        /// <summary>
        /// No member is 0, so default(SizeKind) is unnamed; the values are not consecutive, and 22
        /// is twice 11.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        SizeKindValue0 = 4,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        SizeKindValue1 = 11,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        SizeKindValue2 = 22
    }
