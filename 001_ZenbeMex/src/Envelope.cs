/*
 * Gives the partial Envelope struct a private field of type qri that is marked so debuggers do not
 * display it.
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

    internal partial struct Envelope
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private qri content;

    }
