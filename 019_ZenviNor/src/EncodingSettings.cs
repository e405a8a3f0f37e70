/*
 * Holds three optional encoding choices (primary, secondary and tertiary) and a nested per-type
 * cache whose GetMaxIndex reads MaxIndex from the settings' lighting buffer-view properties.
 */
using System;
using ZenviNor.FileFormats.GLB;

internal sealed class EncodingSettings
{
    public EncodingType? PrimaryEncoding;
    public EncodingType? SecondaryEncoding;
    public EncodingType? TertiaryEncoding;

    [Serializable]
    private sealed class MaxIndexCache<T0> where T0 : IRenderSettings
    {
        public static Converter2<T0, int> IndexMap;
        public static readonly MaxIndexCache<T0> Instance = new MaxIndexCache<T0>();

        internal int GetMaxIndex(T0 i)
        {
            return i.GetLighting().GetBufferViewProperties().MaxIndex;
        }
    }
}
