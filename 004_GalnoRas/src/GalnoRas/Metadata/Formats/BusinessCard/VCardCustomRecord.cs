using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// Represents a VCard custom record with any value.
    /// </summary>
    [ComVisible(false)]
    public class VCardCustomRecord : VCardRecord, IValueRecord<string>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VCardCustomRecord"/> class.
        /// </summary>
        /// <param name="name">The record type name.</param>
        /// <param name="value">The metadata property value.</param>
        internal VCardCustomRecord(string name, string value)
            : base(name)
        {
            // The value is stored under the record's own TypeName. The base constructor runs
            // first, so the name is already set here.
            _setValue(value);
        }

        /// <summary>
        /// Gets the type of content.
        /// </summary>
        /// <value>
        /// The type of content.
        /// </value>
        public override VCardContentType ContentType
        {
            get { return VCardContentType.Custom; }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public string Value
        {
            // This reads the same key _setValue writes. Changing the key in one place only would
            // make Value come back empty.
            get { return GetValue(TypeName).ToClass<string>(); }
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The string value.</param>
        private void _setValue(string value)
        {
            SetValue(TypeName, value);
        }
    }
}
