using System.Collections.Generic;
namespace ZenviNor.FileFormats.Cgm.Classes
{
    /// <summary>
    /// Represents a CGM point comparer
    /// </summary>
    public class CgmPointComparer : IComparer<CgmPoint>
    {
        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>
        /// A signed integer that indicates the relative values of <paramref name="x" /> and <paramref name="y" />, as shown in the following table.Value  Meaning  Less than zero  <paramref name="x" /> is less than <paramref name="y" />.  Zero  <paramref name="x" /> equals <paramref name="y" />.  Greater than zero  <paramref name="x" /> is greater than <paramref name="y" />.
        /// </returns>
        public int Compare(CgmPoint x, CgmPoint y)
        {
            // Any change to the sort order belongs in CgmPoint so that this comparer and direct
            // CompareTo calls stay consistent.
            return x.CompareTo(y);
        }
    }
}
