using System;

namespace SelneNo.Extensions
{
    /// <summary>
    /// The file format extensions.
    /// </summary>
    public static class FileFormatExtensions
    {
        #region Extension Methods

        /// <summary>
        /// Determines whether a single value of <paramref name="fileFormat"/> is specified.
        /// </summary>
        /// <param name="fileFormat">The file format.</param>
        /// <returns>
        /// <c>true</c> if a single value of <paramref name="fileFormat"/> is specified; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsSingleFormatDefined(this FileFormat fileFormat)
        {
            // Halves the value while it is even, so a single flag reduces to 1. Example: 8 → 4 → 2
            // → 1 gives true, and 12 → 6 → 3 stops at 3, giving false. Zero also gives true.
            var format = Math.Abs((int)fileFormat);
            while (format > 1)
            {
                if (format % 2 != 0)
                {
                    break;
                }

                format >>= 1;
            }

            return format <= 1;
        }

        #endregion
    }
}
