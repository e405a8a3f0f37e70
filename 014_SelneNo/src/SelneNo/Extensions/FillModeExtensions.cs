using System.Windows.Media;

namespace SelneNo.Extensions
{
    /// <summary>
    /// Provides extended functionality for <see cref="FillMode"/>.
    /// </summary>
    public static class FillModeExtensions
    {
        /// <summary>
        /// Converts <see cref="FillMode"/> to <see cref="FillRule"/>.
        /// </summary>
        /// <param name="fillMode">The fill mode.</param>
        /// <returns>Fill rule.</returns>
        public static FillRule ToSilverlightFillRule(this FillMode fillMode)
        {
            // Only Winding maps to Nonzero; every other fill mode value falls through to EvenOdd.
            return fillMode == FillMode.Winding ? FillRule.Nonzero : FillRule.EvenOdd;
        }
    }
}
