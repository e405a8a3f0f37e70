using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// Represents a VCard datetime record.
    /// </summary>
    [ComVisible(false)]
    public class VCardDateTimeRecord : VCardRecord, IValueRecord<DateTime>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VCardDateTimeRecord"/> class.
        /// </summary>
        /// <param name="name">The record type name.</param>
        /// <param name="value">The metadata property value.</param>
        internal VCardDateTimeRecord(string name, DateTime value)
            : base(name)
        {
            // The value is keyed by TypeName, which the base constructor has set before this call.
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
            get { return VCardContentType.DateTime; }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public DateTime Value
        {
            // ToStruct is given DateTime.MinValue as its fallback. A stored MinValue therefore
            // looks the same as a missing value.
            get { return GetValue(TypeName).ToStruct(DateTime.MinValue); }
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The datetime value.</param>
        private void _setValue(DateTime value)
        {
            SetValue(TypeName, value);
        }
    }
}
