/*
 * Builds a TIFF signed-byte tag from ints, narrowing each to sbyte. It returns null if any value
 * lies outside -128..127. ToValue widens stored bytes back to int.
 */
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Image;

using System;
using System.Runtime.InteropServices;

[ComVisible(false)]
public sealed partial class TiffSByteTag : TiffArrayTag<sbyte>
{
    private static PropertyValue ToValue(sbyte[] value)
    {
        return new PropertyValue(Array.ConvertAll(value, v => (int)v));
    }

    internal static TiffSByteTag Create(TiffTagID id, int[] value)
    {
        sbyte[] bytes = new sbyte[value.Length];
        for (int i = 0; i < value.Length; i++)
        {
            // For example, 200 or -129 fails this test, making Create return null.
            if (value[i] >= sbyte.MinValue && value[i] <= sbyte.MaxValue)
            {
                bytes[i] = (sbyte)value[i];
            }
            else
            {
                return null;
            }
        }
        // The caller's int array becomes the property value, since every element was checked to
        // fit.
        return new TiffSByteTag(id, bytes, new PropertyValue(value));
    }
}
