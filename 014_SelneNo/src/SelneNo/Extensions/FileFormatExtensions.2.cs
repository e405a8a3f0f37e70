using System;
namespace SelneNo.Extensions
{
    /// <summary>
    /// Extensions for <see cref="FileFormat"/>.
    /// </summary>
    public static class FileFormatExtensions
    {
        /// <summary>
        /// Determines whether given file format represents a single file format.
        /// </summary>
        /// <param name="fileFormat">The file format.</param>
        /// <returns><c>true</c> if the given file format represents a single file format; otherwise, <c>false</c>.</returns>
        public static bool IsSingleFormatDefined(FileFormat fileFormat)
        {
            // True when the absolute value is zero or a power of two, i.e. at most one bit flag
            // set. Example: 8 halves to 1, giving true; 12 halves to 3, which is odd, giving
            // false.
            int value = Math.Abs((int)fileFormat);
            while (value > 1)
            {
                if ((value % 2) != 0)
                {
                    break;
                }
                // Halving runs only while the value is even, so it stops at the lowest set bit.
                value >>= 1;
            }

            return value <= 1;
        }
    }
}
