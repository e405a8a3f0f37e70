/*
 * Holds two mutable flags that record per-line layout processing state.
 */
namespace ZenbeMex.Layout
{
    internal sealed class LineProcessingState
    {
        /// <summary>
        /// Both flags start false until set.
        /// </summary>
        internal bool IsLineHeightEstimated;

        internal bool AreGlyphsReplaced;
    }
}
