[Opaque]
internal static class FloatListMath {
    /// <summary>
    /// Rescales shape descriptors values into range from 0 to 1.
    /// </summary>
    /// <typeparam name="T">Type of descriptors</typeparam>
    /// <param name="source">source descriptors</param>
    [Opaque]
    public static T Normalize<T>(T source) where T : System.Collections.Generic.IList<float>
    {
        int index;
        float min, range, max;
        GetMinMax<float>(source, out min, out max);
        range = max - min;
        for (index = 0; index < source.Count; index++)
        {
            source[index] = source[index] - min;
            source[index] = range != 0 ? source[index] / range : source[index];
        }

        return source;
    }

    /// <summary>
    /// Replaces each value with its distance from the maximum value.
    /// </summary>
    /// <typeparam name="T">Type of the descriptors.</typeparam>
    /// <param name="source">The source.</param>
    [Opaque]
    public static T Invert<T>(T source) where T : System.Collections.Generic.IList<float>
    {
        float min, max;
        GetMinMax<float>(source, out min, out max);
        for (int index = 0; index < source.Count; index++)
        {
            float value = source[index];
            source[index] = max - value;
        }

        return source;
    }

    /// <summary>
    /// Gets min and max values in the source.
    /// </summary>
    /// <typeparam name="T">Type of descriptors.</typeparam>
    /// <param name="source">The source.</param>
    /// <param name="minValue">The minimum value.</param>
    /// <param name="maxValue">The maximum value.</param>
    [Opaque]
    public static void GetMinMax<T>(System.Collections.Generic.IEnumerable<T> source, out T minValue, out T maxValue) where T : System.IComparable<T>
    {
        // An empty source leaves both at the default value.
        minValue = default (T);
        maxValue = default (T);
        // Both limits are seeded from the first item, so comparisons never involve the default
        // value.
        foreach (T first in source)
        {
            minValue = first;
            maxValue = first;
            break;
        }

        foreach (T item in source)
        {
            if (item.CompareTo(minValue) < 0)
            {
                minValue = item;
            }

            if (item.CompareTo(maxValue) > 0)
            {
                maxValue = item;
            }
        }
    }
}
