/*
 * Holds the options for loading a VCF file: the constructor sets the format to Vcf and the text
 * encoding to the platform default. Equality looks only at those two values.
 */
using System;
using System.Text;
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// VCF load options
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public sealed class VcfLoadOptions : LoadOptions
    {
        public VcfLoadOptions()
        {
            Format = EmailFileType.Vcf;
            Encoding = Encoding.Default;
        }

        /// <summary>
        /// Hides the base Format behind an EmailFileType-typed view, and its private setter keeps
        /// callers from changing the format through this type.
        /// </summary>
        public new EmailFileType Format
        {
            get
            {
                return (EmailFileType)base.Format;
            }
            private set
            {
                base.Format = value;
            }
        }

        /// <summary>
        /// Gets or sets text encoding for reading the file content
        /// </summary>
        public System.Text.Encoding Encoding { get; set; }

        /// <summary>
        /// Encoding is compared as an object, so two options objects are equal only when their
        /// Encoding values are equal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
            yield return Encoding;
        }
    }
}
