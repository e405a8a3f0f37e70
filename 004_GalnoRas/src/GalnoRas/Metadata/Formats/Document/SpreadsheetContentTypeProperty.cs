/*
 * Wraps one spreadsheet content type entry as a metadata property: the name and string value go to
 * the base class, and an optional type string is kept beside them, set only at construction. The
 * type may be null, as the package's two-argument Set and CreateProperty pass null.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

#pragma warning disable CS1591

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents a content type property of spreadsheet document.
    /// </summary>
    [ComVisible(false)]
    public sealed class SpreadsheetContentTypeProperty : MetadataProperty
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _spreadsheetPropertyType;

        internal SpreadsheetContentTypeProperty(string propertyName, string propertyValue, string propertyType)
            : base(propertyName, new PropertyValue(propertyValue))
        {
            SetSpreadsheetPropertyType(propertyType);
        }

        public string SpreadsheetPropertyType => _spreadsheetPropertyType;

        private void SetSpreadsheetPropertyType(string val)
        {
            _spreadsheetPropertyType = val;
        }

        /// <summary>
        /// Reads the stored base value back as a string.
        /// </summary>
        public string SpreadsheetPropertyValue => Value.ToClass<string>();
    }
}
