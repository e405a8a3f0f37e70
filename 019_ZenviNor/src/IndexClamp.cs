/*
 * Clamps an index into 0..length-1; for example, with length 5, index 7 gives 4 and index -3 gives
 * 0.
 */
using System;
using System.Linq;

internal sealed class IndexClamp
{
    #region private methods
	private static int Clamp(int index, int length)
    {
        index = Math.Max(index, 0);
        return Math.Min(index, length - 1);
    }
    #endregion
}
