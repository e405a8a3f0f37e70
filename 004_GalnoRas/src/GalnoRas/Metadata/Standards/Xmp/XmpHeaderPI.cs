namespace GalnoRas.Metadata.Standards.Xmp
{
    using System;
    using System.Globalization;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents the XMP Header processing instruction object.
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpHeaderPI : IXmpType
    {
        /// <summary>
        /// The GUID
        /// </summary>
        private readonly string guid;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmpHeaderPI"/> class.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        internal XmpHeaderPI(string guid)
        {
            this.guid = guid;
        }

        /// <summary>
        /// Gets the GUID.
        /// </summary>
        public string Guid
        {
            get { return this.guid; }
        }

        /// <summary>
        /// Gets the XMP representation of the value.
        /// </summary>
        /// <returns>
        /// The XMP representation of the value.
        /// </returns>
        public string GetXmpRepresentation()
        {
            // The output does not depend on instance state, so every call returns the same header
            // text. The begin attribute is written empty.
            return string.Format(
                CultureInfo.InvariantCulture,
                "<?{0} begin=\"\" id=\"{1}\"?>",
                "xpacket",
                "W5M0MpCehiHzreSzNTczkc9d");
        }
    }
}
