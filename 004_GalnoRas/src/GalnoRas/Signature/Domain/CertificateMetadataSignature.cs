using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain
{
	/// <summary>
	/// Represents information about open certificate.
	/// </summary>
	[ComVisible(false)]
	public sealed partial class CertificateMetadataSignature : MetadataSignature
    {
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
			// Only Name and Value are passed to the new instance.
			return new CertificateMetadataSignature(Name, Value);
		}

        /// <summary>
        /// Creates a new object that is a copy of the current instance but with another value.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override MetadataSignature Clone(object value)
		{
			// Keeps the name and uses the given value in place of the current one.
			return new CertificateMetadataSignature(Name, value);
		}
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Shows the display value rather than the type name.
            return GetDisplayValue();
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString(string format, IFormatProvider provider)
		{
			// Formatting is delegated to FormatValue with the caller's format and provider.
			return FormatValue(format, provider);
		}
	}
}
