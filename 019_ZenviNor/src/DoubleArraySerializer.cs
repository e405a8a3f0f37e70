/*
 * Writes the double[] Value as an array through FbxNodeExtensions.WriteArray, formatting each
 * element with a delegate that is built once and then reused from a static field.
 */
using System;
using System.Globalization;

internal sealed class DoubleArraySerializer : ValueBase2<double[]>
{
    public override void Write(FbxAsciiWriter a, bool b)
    {
        // InvariantCulture keeps the text independent of the thread's culture, so 1.5 is written
        // as 1.5 and not as 1,5.
        FbxNodeExtensions.WriteArray<double>(new ArrayEnumerator<double>(Value), a, FormatCache.CachedFormatter ?? (FormatCache.CachedFormatter = FormatCache.Instance.FormatDouble));
    }

    [Serializable]
    private sealed class FormatCache
    {
        public static readonly FormatCache Instance = new FormatCache();

        public static FbxNodeExtensions.ElementFormatter<double> CachedFormatter;

        internal string FormatDouble(double a)
        {
            return a.ToString(CultureInfo.InvariantCulture);
        }
    }
}
