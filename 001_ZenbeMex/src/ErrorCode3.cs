/*
 * Defines 25 named 16-bit unsigned constants, each marked so debuggers do not display it. The
 * values are not contiguous: they run from 0 to 20 with gaps, jump to a cluster between 132 and
 * 145, and end with 65280, which still fits within the ushort maximum of 65535. Two names share
 * the value 141, so the enum has 24 distinct values.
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

    internal enum ErrorCode3 : ushort
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue00 = 0,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue01 = 1,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue02 = 2,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue03 = 3,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue04 = 4,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue05 = 5,
        /// <summary>
        /// From here on, the number in a member's name no longer matches its value because 6 is
        /// skipped; ErrorCodeValue06 is 7, and casting 6 to ErrorCode3 gives a value with no name.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue06 = 7,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue07 = 8,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue08 = 9,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue09 = 10,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue10 = 11,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue11 = 12,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue12 = 13,
        /// <summary>
        /// Value 14 is also skipped, so ErrorCodeValue13 holds 15.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue13 = 15,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue14 = 16,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue15 = 20,
        /// <summary>
        /// Values jump from 20 to 132, leaving every number from 21 through 131 without a name.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue16 = 132,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue17 = 133,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue18 = 140,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue19 = 141,
        /// <summary>
        /// ErrorCodeValue19 and ErrorCodeValue20 both hold 141, so they compare equal, cannot be
        /// separate case labels in one switch, and ToString on 141 returns one of the two names.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue20 = 141,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue21 = 142,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue22 = 144,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue23 = 145,
        /// <summary>
        /// 65280 is the largest value here and still below the ushort maximum of 65535.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ErrorCodeValue24 = 65280
    }
