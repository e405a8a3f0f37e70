using System;
using System.Collections.Generic;
using GalnoRas.Conversion.Exceptions;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Fully represents font substitutions which contains original font name and font name which will be used in document rendering. 
    /// </summary>
    [Serializable]
	public class FontSubstitute : ValueObject
    {
        /// <summary>
        /// The constructor is private, so every instance comes from Create and both names are never
        /// null or empty.
        /// </summary>
        private FontSubstitute(string originalFont, string substituteWith)
        {
            this.OriginalFontName = originalFont;
            this.SubstituteFontName = substituteWith;
        }

        /// <summary>
        /// Gets the name of the original font.
        /// </summary>
        /// <value>
        /// The name of the original font.
        /// </value>
        public string OriginalFontName { get; private set; }

        /// <summary>
        /// Gets the name of the substitute font.
        /// </summary>
        /// <value>
        /// The name of the substitute font.
        /// </value>
        public string SubstituteFontName { get; private set; }

        /// <returns>An enumerator that iterates through the collection of sub elements in the value object.</returns>
#pragma warning disable IDE0002
#pragma warning disable S1168
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Two substitutes are equal only when both names match. A pair with the names swapped
            // is a different value.
            yield return this.OriginalFontName;
            yield return this.SubstituteFontName;
        }
#pragma warning restore S1168
#pragma warning restore IDE0002

        /// <summary>
        /// Creates the specified original font.
        /// </summary>
        /// <param name="originalFont">The original font.</param>
        /// <param name="substituteWith">The substitute with.</param>
        public static FontSubstitute Create(string originalFont, string substituteWith)
        {
            // Null or empty names throw FontSubstituteException. Whitespace-only names pass. The
            // original name is checked first, so when both are empty the original is reported.
            if (string.IsNullOrEmpty(originalFont))
            {
                throw new FontSubstituteException("Original font is empty");
            }
            if (string.IsNullOrEmpty(substituteWith))
            {
                throw new FontSubstituteException("Font which will be used for substitution is empty");
            }

            return new FontSubstitute(originalFont, substituteWith);
        }
    }
}
