/*
 * Converts long values into a TIFF tag holding unsigned 32-bit integers and returns null if any
 * value cannot fit. ToValue widens stored uints back to long for a property value.
 */
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Image;

using System;
using System.Runtime.InteropServices;

[ComVisible(false)]
public sealed partial class TiffLongTag : TiffArrayTag<uint>
{
    private static PropertyValue ToValue(uint[] value)
    {
        return new PropertyValue(Array.ConvertAll(value, v => (long)v));
    }

    internal static TiffLongTag Create(TiffTagID id, long[] value)
    {
        uint[] uints = new uint[value.Length];
        for (int i = 0; i < value.Length; i++)
        {
            // For example, -1 or 4294967296 fails this range check, making Create return null.
            if (value[i] >= uint.MinValue && value[i] <= uint.MaxValue)
            {
                uints[i] = (uint)value[i];
            }
            else
            {
                return null;
            }
        }
        // The caller's long array serves as the property value, since every element was checked to
        // fit.
        return new TiffLongTag(id, uints, new PropertyValue(value));
    }
}
