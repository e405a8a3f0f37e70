using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Encapsulates font file (.ttf, .woff,...) read specific options.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class FontLoadOptions : LoadOptions
    {
        /// <summary>
        /// Gets or sets font file format.
        /// </summary>
        public new FontFileType Format
        {
            // The cast assumes base.Format holds a FontFileType, which assigning through this
            // property ensures.
            get => (FontFileType)base.Format;
            set => base.Format = value;
        }

        /// <summary>
        /// Only Format takes part in equality, so same-format instances compare equal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
        }
    }
}
