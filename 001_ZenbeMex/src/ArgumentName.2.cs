/*
 * Defines fifteen named integer constants, numbered 0 through 14 in declaration order with no gaps
 * or repeated values.
 */
using System.CodeDom.Compiler;
using System.Dynamic;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

    internal enum ArgumentName : int
    {
        /// <summary>
        /// As value 0, length is what default(ArgumentName) and any unassigned field of this type
        /// hold.
        /// </summary>
        length = 0,
        start = 1,
        minimumBufferSize = 2,
        elementIndex = 3,
        comparable = 4,
        comparer = 5,
        destination = 6,
        offset = 7,
        startSegment = 8,
        endSegment = 9,
        startIndex = 10,
        endIndex = 11,
        array = 12,
        culture = 13,
        manager = 14
    }
