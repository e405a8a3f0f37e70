using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Allows to set HighlightOptions.
    /// </summary>
    [ComVisible(false)]
    public sealed class HighlightOptions
    {
        /// <summary>
        /// Allows to set HighlightOptions.
        /// </summary>
        /// <param name="maxLength">
        /// Maximum Length Of Fragment of Text with Highlighted links.
        /// </param>
        /// <param name="wordCount">
        /// Number of words for Highlighted Fragment of Text with Highlighted links.
        /// </param>
        public HighlightOptions(int? maxLength, int? wordCount, bool isLineLimited)
        {
            // At least one limit is required: passing null, null and false throws. Any one of them
            // is enough, for example (null, 5, false) or (null, null, true).
            if ((!maxLength.HasValue && !wordCount.HasValue) && (isLineLimited == false))
                throw new System.ArgumentException("MaxLength, WordCount or isLineLimited must be set.");

            // Only negative values are rejected. Zero passes, and a null limit skips this check.
            if(maxLength.HasValue && maxLength < 0)
                throw new System.ArgumentException("MaxLength can't be less than zero.");

            if (wordCount.HasValue && wordCount < 0)
                throw new System.ArgumentException("WordCount can't be less than zero.");

            // All three values are stored as given; null means that limit is not set.
            MaxLength = maxLength;
            WordCount = wordCount;
            IsLineLimited = isLineLimited;
        }

        /// <summary>
        /// Gives maximum length of highlighted fragment of text with highlighted links.
        /// </summary>
        public int? MaxLength { get; private set; }

        /// <summary>
        /// Gives Number of words for Highlighted Fragment of Text with Highlighted links.
        /// </summary>
        public int? WordCount { get; private set; }

        /// <summary>
        /// Gives whether show string till new line or not
        /// </summary>
        public bool IsLineLimited { get; private set; }
    }
}
