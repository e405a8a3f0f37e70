/*
 * Rescales float lists in place and returns the same list.
 */
using System.Collections.Generic;

[Api]
internal static class SeriesScaling
{
    [Api]
    public static T NormalizeToUnit<T>(T x) where T : IList<float>
    {
        // Min-max scaling: [2, 4, 6] has min 2 and range 4, so it becomes [0, 0.5, 1].
        SeriesScaling.FindMinMax<float>(x, out var min, out var max);
        var ptp = max - min;
        for (var i = 0; i < x.Count; i++)
        {
            x[i] -= min;
            // When all values are equal the range is 0, so the values are only shifted, and every
            // one becomes 0.
            if (ptp != 0f)
            {
                x[i] /= ptp;
            }
        }

        return x;
    }

    [Api]
    public static T InvertSeries<T>(T x) where T : IList<float>
    {
        SeriesScaling.FindMinMax<float>(x, out var min, out var max);
        for (var i = 0; i < x.Count; i++)
        {
            var xi = x[i];
            // Mirrors values within their range: [2, 4, 6] becomes [4, 2, 0].
            x[i] = max - xi;
        }

        return x;
    }

    [Api]
    public static void FindMinMax<T>(IEnumerable<T> collection, out T min, out T max) where T : System.IComparable<T>
    {
        T first = default;
        min = default(T);
        max = default(T);
        
        // The first pass only seeds min and max from the first element. An empty collection leaves
        // both at default and skips the second pass. The collection is enumerated twice, so it
        // must give the same items both times.
        foreach (var i in collection)
        {
            first = i;
            min = max = first;
            break;
        }

        foreach (var i in collection)
        {
            if (i.CompareTo(min) < 0)
                min = i;
            if (i.CompareTo(max) > 0)
                max = i;
        }
    }
}
