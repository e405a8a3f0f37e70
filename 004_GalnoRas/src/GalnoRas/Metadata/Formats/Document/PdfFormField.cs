using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents the PDF widget annotation package.
    /// </summary>
    [ComVisible(false)]
    public class PdfFormField : CustomPackage
    {
        /// <summary>
        /// Gets the field name.
        /// </summary>
        public string Name => GetValue("FieldName").ToClass<string>();

        internal void SetName(string value)
        {
            SetValue("FieldName", value);
        }

        /// <summary>
        /// Gets the field value.
        /// </summary>
        public string Value => GetValue("FieldValue").ToClass<string>();

        /// <summary>
        /// Calls the base two-argument SetValue with the FieldValue key, not this one-argument
        /// method.
        /// </summary>
        internal void SetValue(string value)
        {
            SetValue("FieldValue", value);
        }
    }
}
