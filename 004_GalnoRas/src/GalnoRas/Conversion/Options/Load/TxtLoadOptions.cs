using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Specifies how the TXT file should be loaded.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public sealed class TxtLoadOptions : LoadOptions
    {
        private bool detectNumberingWithWhitespaces;
        private TxtTrailingSpacesOptions trailingSpacesOptions;
        private TxtLeadingSpacesOptions leadingSpacesOptions;
        private Encoding encoding;

        /// <summary>
        /// Initializes a new instance of the <see cref="TxtLoadOptions"/> class.
        /// </summary>
        public TxtLoadOptions()
        {
            // By default trailing spaces are trimmed, leading spaces become indents and numbering
            // with whitespace is detected. Encoding is left null until a caller sets it.
            TrailingSpacesOptions = TxtTrailingSpacesOptions.Trim;
            LeadingSpacesOptions = TxtLeadingSpacesOptions.ConvertToIndent;
            DetectNumberingWithWhitespaces = true;
            // The setter is private, so the Txt assigned here stays the format of every instance
            // of this class.
            Format = WordProcessingFileType.Txt;
        }

        /// <summary>
        /// Gets the format.
        /// </summary>
        public new WordProcessingFileType Format { get => (WordProcessingFileType)base.Format; private set => base.Format = value; }

        /// <summary>
        /// Gets or sets a value indicating whether to detect numbering with whitespaces.
        /// </summary>
        /// <value>
        ///   <c>true</c> if detectNumberingWithWhitespaces; otherwise, <c>false</c>.</value>
        public bool DetectNumberingWithWhitespaces { get => detectNumberingWithWhitespaces; set => detectNumberingWithWhitespaces = value; }

        /// <summary>
        /// Gets or sets the trailing spaces options.
        /// </summary>
        /// <value>The trailing spaces options.</value>
        public TxtTrailingSpacesOptions TrailingSpacesOptions { get => trailingSpacesOptions; set => trailingSpacesOptions = value; }

        /// <summary>
        /// Gets or sets the leading spaces options.
        /// </summary>
        /// <value>The leading spaces options.</value>
        public TxtLeadingSpacesOptions LeadingSpacesOptions { get => leadingSpacesOptions; set => leadingSpacesOptions = value; }

        /// <summary>
        /// Gets or sets the encoding.
        /// </summary>
        /// <value> The encoding.</value>
        public Encoding Encoding { get => encoding; set => encoding = value; }

        /// <summary>
        /// Gets the equality components.
        /// </summary>
        /// <returns>collection.</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // All five settings take part in value equality, including Encoding, which may still
            // be null.
            yield return Format;
            yield return DetectNumberingWithWhitespaces;
            yield return TrailingSpacesOptions;
            yield return LeadingSpacesOptions;
            yield return Encoding;
        }
    }
}
