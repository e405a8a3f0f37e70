using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// Represents the object which encapsulates GUID.
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpGuid : XmpValueBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpGuid"/> class.
        /// </summary>
        public XmpGuid(Guid value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmpGuid"/> class from the value's XMP text.
        /// </summary>
        public XmpGuid(string value)
            : this(Convert(value))
        {
        }

        /// <summary>
        /// Gets the Guid value.
        /// </summary>
        public Guid Value
        {
            // Guid.Empty is passed as the default for the stored value.
            get { return ToStruct(Guid.Empty); }
        }

        /// <summary>
        /// Gets the XMP representation of the value.
        /// </summary>
        /// <returns>
        /// The XMP representation of the value.
        /// </returns>
        public override string GetXmpRepresentation()
        {
            // Guid.ToString writes the hyphenated 32-hex-digit form with no prefix. A value read
            // as "uuid:<guid>" is therefore written back without "uuid:".
            return Value.ToString();
        }

        /// <summary>
        /// Converts the raw value to value of type <see cref="Guid"/> object.
        /// </summary>
        /// <param name="value">The raw value.</param>
        /// <returns>
        /// Value of type <see cref="Guid"/> as an object.
        /// </returns>
        private static Guid Convert(string value)
        {
            Guard.ThrowIfNullOrEmpty(value, "value");
            // One optional prefix before a colon is allowed. With "uuid:<guid>", only the part
            // after the colon is parsed.
            var splitted = value.Split(':');
            // Two or more colons cannot be a single prefix plus a GUID, so they are rejected.
            if (splitted.Length > 2)
            {
                throw CreateInvalidValueException();
            }

            string uuidVal = splitted.Length == 2 ? splitted[1] : splitted[0];
            try
            {
                return new Guid(uuidVal);
            }
            catch
            {
                // Any parse failure from the Guid constructor is reported as the same
                // invalid-value exception.
                throw CreateInvalidValueException();
            }
        }
    }
}
