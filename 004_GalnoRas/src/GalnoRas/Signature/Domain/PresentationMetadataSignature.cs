/*
 * Presentation metadata signature whose clones keep the name and copy or replace the value. String
 * conversion uses the base display value, and the formatted overload hands format and provider to
 * FormatValue.
 */
namespace GalnoRas.Signature.Domain
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents the presentation metadata signature.
    /// </summary>
    [ComVisible(false)]
    public sealed partial class PresentationMetadataSignature : MetadataSignature
    {
        public override object Clone()
        {
            return new PresentationMetadataSignature(Name, Value);
        }

        public override MetadataSignature Clone(object value)
        {
            return new PresentationMetadataSignature(Name, value);
        }

        public override string ToString()
        {
            return GetDisplayValue();
        }

        public override string ToString(string format, IFormatProvider provider)
        {
            return FormatValue(format, provider);
        }
    }
}
