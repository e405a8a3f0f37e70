using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Email
{
    /// <summary>
    /// Represents a header of email message.
    /// </summary>
    [ComVisible(false)]
    public class EmailHeaderPackage : CustomPackage
    {
        /// <summary>
        /// Gets the value for specified header.
        /// </summary>
        /// <param name="header">Header.</param>
        /// <returns>Header value.</returns>
        public string Get(string header)
        {
            // A null or empty header throws before the package is read.
            Guard.ThrowIfNullOrEmpty(header, "header");
            // The header name is used directly as the property key, so any header name can be
            // looked up.
            return GetValue(header).ToClass<string>();
        }

        /// <summary>
        /// Sets the value for specified header.
        /// </summary>
        /// <param name="header">Header.</param>
        /// <param name="value">Header value.</param>
        public void Set(string header, PropertyValue value)
        {
            // Rejects a null or empty header name before anything is stored.
            Guard.ThrowIfNullOrEmpty(header, "header");
            SetValue(header, value);
        }
    }
}
