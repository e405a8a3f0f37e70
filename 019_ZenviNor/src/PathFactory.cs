/*
 * Picks FftProcessor for Complex3 arrays and FastFourierTransform for any other list, and returns
 * either one as IFlagSettings.
 */
using System.Collections.Generic;

internal static class PathFactory
{
    public static IFlagSettings Create(IList<Complex3> values)
    {
        if (values is Complex3[])
        {
            return new FftProcessor((Complex3[])values);
        }
        return new FastFourierTransform(values);
    }
}
