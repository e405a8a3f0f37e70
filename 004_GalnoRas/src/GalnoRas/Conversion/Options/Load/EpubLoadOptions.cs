using System;
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Represents EPUB load options.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class EpubLoadOptions : LoadOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EpubLoadOptions"/> class.
        /// </summary>
        public EpubLoadOptions()
        {
            // The format is fixed here, and there is no public setter, so every instance reports
            // EPUB.
            SetFormat(EBookFileType.Epub);
        }

        /// <summary>
        /// Gets the source document <see cref="EBookFileType"/> format.
        /// </summary>
        public new EBookFileType Format => (EBookFileType) base.Format;

        private void SetFormat(EBookFileType value)
        {
            base.Format = value;
        }

        /// <summary>
        /// Equality uses only the format, which is always EPUB, so any two instances compare equal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
        }
    }
}
