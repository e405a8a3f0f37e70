/*
 * Holds a TIFF unsigned 16-bit array tag: Create narrows ints to ushort, and GetValue widens a
 * ushort array back to ints.
 */
using GalnoRas.Metadata.Common;
using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents the TIFF tag with type <see cref="TiffTagType.Short"/>.
    /// </summary>
    [ComVisible(false)]
    public sealed class TiffShortTag : TiffArrayTag<ushort>
    {
        private static PropertyValue GetValue(ushort[] values)
        {
            return new PropertyValue(Array.ConvertAll(values, s => (int)s));
        }

        internal static TiffShortTag Create(TiffTagID tagID, int[] values)
        {
            ushort[] result = new ushort[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // The range is 0..65535, so -1 or 65536 makes Create return null; no element is
                // clamped.
                if (values[i] >= ushort.MinValue && values[i] <= ushort.MaxValue)
                {
                    result[i] = (ushort)values[i];
                }
                else
                {
                    return null;
                }
            }
            // The descriptor keeps the caller's int array as given.
            return new TiffShortTag(tagID, result, new PropertyValue(values));
        }
    }
}
