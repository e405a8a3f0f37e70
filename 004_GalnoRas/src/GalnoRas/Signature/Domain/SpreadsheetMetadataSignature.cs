/*
 * Spreadsheet named-value metadata signature: both Clone overloads build a new instance carrying
 * the same Name, and the string conversions hand off to the inherited display and formatting
 * helpers.
 */
using GalnoRas.Signature.Domain;
using System;

namespace GalnoRas.Signature.Domain
{
    #region \ Using Directives \

    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    #endregion

    /// <summary>
    /// Spreadsheet named value metadata signature. Class represents configured named value metadata for spreadsheet.
    /// </summary>
    [ComVisible(false)]
    public sealed partial class SpreadsheetMetadataSignature : MetadataSignature
    {
        public override object Clone()
        {
            return new SpreadsheetMetadataSignature(Name, Value);
        }

        /// <summary>
        /// Keeps Name but pairs it with the supplied value instead of the current Value.
        /// </summary>
        public override MetadataSignature Clone(object value)
        {
            return new SpreadsheetMetadataSignature(Name, value);
        }

        public override string ToString()
        {
            return GetDisplayValue();
        }

        /// <summary>
        /// Formatting is delegated to FormatValue with the given format and provider.
        /// </summary>
        public override string ToString(string format, IFormatProvider provider)
        {
            return FormatValue(format, provider);
        }
    }
}
