using System;
using System.Runtime.InteropServices;
using System.Text;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents settings used to specify behaviour of the searchable object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class LoadOptions
    {
        /// <summary>
        /// Represents settings used to specify behaviour of the searchable object.
        /// </summary>
        /// <param name="fileFormat">File format.</param>
        /// <param name="password">Password for the default text file encryption.</param>
        /// <param name="encoding">Text file encoidng.</param>
        /// <param name="defaultAnsiEncoding">Default text file encoding.</param>
        public LoadOptions(FileFormat fileFormat, string password, Encoding encoding, Encoding defaultAnsiEncoding) 
            : this(fileFormat, password, encoding, defaultAnsiEncoding, TimeSpan.Zero)
        {
        }

        /// <summary>
        /// Represents settings used to specify behaviour of the searchable object.
        /// </summary>
        /// <param name="fileFormat">File format.</param>
        /// <param name="password">Password for the default text file encryption.</param>
        /// <param name="encoding">Text file encoidng.</param>
        /// <param name="defaultAnsiEncoding">Default text file encoding.</param>
        /// <param name="timeout">Operations timeout.</param>
        public LoadOptions(FileFormat fileFormat, string password, Encoding encoding, Encoding defaultAnsiEncoding, TimeSpan timeout)
        {
            // The four-argument overload passes TimeSpan.Zero as the timeout.
            FileFormat = fileFormat;
            // The password and both encodings are stored as given, and null is not rejected here.
            Password = password;
            Encoding = encoding;
            DefaultAnsiEncoding = defaultAnsiEncoding;
            Timeout = timeout;
        }

        /// <summary>
        /// Gets file format.
        /// </summary>
        public GalnoRas.Parser.Options.FileFormat FileFormat { get; }

        /// <summary>
        /// Gets password for the default text file encryption.
        /// </summary>
        public string Password { get; }

        /// <summary>
        /// Gets text file encoding.
        /// </summary>
        public Encoding Encoding { get; }

        /// <summary>
        /// Gets default text file encoding.
        /// </summary>
        public Encoding DefaultAnsiEncoding { get; }

        /// <summary>
        /// Gets operations timeout.
        /// </summary>
        public TimeSpan Timeout { get; }
    }
}
