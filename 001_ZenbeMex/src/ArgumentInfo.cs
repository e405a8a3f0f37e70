/*
 * Defines nine named integer constants, numbered 0 through 8 in declaration order with no gaps or
 * repeated values.
 */
using System.CodeDom.Compiler;
using System.Dynamic;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

    internal enum ArgumentInfo : int
    {
        /// <summary>
        /// As value 0, this is what default(ArgumentInfo) and any unassigned field of this type
        /// hold.
        /// </summary>
        value = 0,
        settings = 1,
        output = 2,
        other = 3,
        allowedRanges = 4,
        characters = 5,
        codePoints = 6,
        range = 7,
        ranges = 8
    }
