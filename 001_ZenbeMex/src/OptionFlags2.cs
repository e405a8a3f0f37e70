/*
 * Defines seven integer constants, each a single bit from 1 up to 64 and each marked so debuggers
 * do not display it.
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

internal enum OptionFlags2 : int
{
    /// <summary>
    /// Because each value is a distinct power of two, members can be combined with | and tested
    /// with &amp;; without a Flags attribute, though, a combination such as 1 | 2 = 3 prints as "3"
    /// rather than as names.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    OptionFlagsValue0 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    OptionFlagsValue1 = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    OptionFlagsValue2 = 4,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    OptionFlagsValue3 = 8,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    OptionFlagsValue4 = 16,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    OptionFlagsValue5 = 32,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    OptionFlagsValue6 = 64
}
