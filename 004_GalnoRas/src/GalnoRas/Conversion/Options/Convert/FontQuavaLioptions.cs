using System;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Claims convert options for font formats.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class FontQuavaLioptions : QuavaLioptions<FontFileType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FontQuavaLioptions"/> class.
        /// </summary>
        public FontQuavaLioptions()
            : base()
        {
            // Ttf is not in FontFileType.ExcludedTargetTypes, so the default target stays valid.
            Format = FontFileType.Ttf;
        }

        /// <summary>
        /// Provides checking for options on equality.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Format is the only equality component, so two instances with the same Format compare
            // equal.
            yield return Format;
        }
    }
}
