/*
 * Holds a TIFF signed 16-bit array tag: Create narrows caller ints to shorts, and ToPropertyValue
 * widens shorts back to ints for the property value.
 */
using GalnoRas.Metadata.Common;
using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents the TIFF tag with type <see cref="TiffTagType.SShort"/>.
    /// </summary>
    [ComVisible(false)]
    public sealed class TiffSShortTag : TiffArrayTag<short>
    {
        internal static PropertyValue ToPropertyValue(short[] tagValue)
        {
            return new PropertyValue(Array.ConvertAll(tagValue, (s => (int)s)));
        }

        internal static TiffSShortTag Create(TiffTagID tagID, int[] values)
        {
            short[] result = new short[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // Any element outside -32768..32767, e.g. 40000, makes Create return null for the
                // whole array instead of clamping it.
                if (values[i] >= short.MinValue && values[i] <= short.MaxValue)
                {
                    result[i] = (short)values[i];
                }
                else
                {
                    return null;
                }
            }
            // The descriptor stores the caller's original int array.
            return new TiffSShortTag(tagID, result, new PropertyValue(values));
        }
    }
}
