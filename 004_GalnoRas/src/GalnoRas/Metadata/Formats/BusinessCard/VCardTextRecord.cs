using System;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// Describes character record used in text representable value.
    /// </summary>
    [ComVisible(false)]
    public partial class VCardTextRecord : VCardRecord, IValueRecord<string>
    {
         internal VCardTextRecord(string typeName, string value)
            : base(typeName)
        {
            // The text is stored under this record's type name. The base constructor has already
            // set TypeName, so Value reads the same key.
            SetValue(value);
        }

        /// <summary>
        /// Gets the content type of current value.
        /// </summary>
        public override VCardContentType ContentType => VCardContentType.Text;

        /// <summary>
        /// Gets the text value.
        /// </summary>
        public string Value => GetValue(TypeName).ToClass<string>();

        void SetValue(string value)
        {
            // The key is the type name, so a "TITLE" record keeps its text under "TITLE".
            SetValue(TypeName, value);
        }

        /// <summary>
        /// Gets true if match type parameter QUOTED-PRINTABLE; otherwise false.
        /// </summary>
        public bool IsQuotedPrintable => StringHelpers.Contains(EncodingParameter, "QUOTED-PRINTABLE");

        /// <summary>
        /// Gets the parameter as readability value.
        /// </summary>
        /// <param name="codePageName">The name of coding page.</param>
        /// <returns>The value decoded with the given code page.</returns>
        public string GetReadabilityValue(string codePageName)
        {
            // Values without QUOTED-PRINTABLE encoding are returned unchanged, and codePageName is
            // ignored.
            if (!IsQuotedPrintable)
                return Value;
            return StringHelpers.DecodeQuotedPrintable(Value, codePageName);
        }
    }
}
