using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Represents metadata signature for word processing document.
    /// </summary>
    [ComVisible(false)]
    public sealed partial class WordProcessingMetadataSignature : MetadataSignature
    {
        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        public override object Clone()
        {
            // The copy keeps Name and Value.
            return new WordProcessingMetadataSignature(Name, Value);
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <param name="value">Value to be copied.</param>
        public override MetadataSignature Clone(object value)
        {
            // Keeps Name but takes the supplied value, so one signature can serve as a template
            // for several values.
            return new WordProcessingMetadataSignature(Name, value);
        }
        #endregion

        /// <summary>
        /// Returns a string that represents the current signature value.
        /// </summary>
        public override string ToString()
        {
            // Display text comes from GetDisplayValue, so it may differ from what the format
            // overload produces.
            return this.GetDisplayValue();
        }

        /// <summary>
        /// Formats the value of the current instance using the specified format.
        /// </summary>
        /// <param name="format">The format to use.-or- A null reference (Nothing in Visual Basic) to use the default format defined for the type of the System.IFormattable implementation.</param>
        /// <param name="provider">The provider to use to format the value. -or- A null reference (Nothing in Visual Basic) to obtain the numeric format information from the current locale setting of the operating system.</param>       
        public override string ToString(string format, IFormatProvider provider)
        {
            // Null format and provider are passed through as is to FormatValue.
            return this.FormatValue(format, provider);
        }
    }
}
