/*
 * Passes the same expression and numbering strategy to each item in turn; an empty list does
 * nothing.
 */
using System.Collections.Generic;

namespace ZenbeMex.Lists
{
    /// <summary>
    /// Applies lists formatting.
    /// </summary>
    internal static class ListFormattingApplier
    {
        internal static void Apply(string expression, IList<mUK> formatting, bUV autoNumberStrategy)
        {
            foreach (mUK formatInfo in formatting)
            {
                formatInfo.mUKiFt(expression, autoNumberStrategy);
            }
        }
    }
}
