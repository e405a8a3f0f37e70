/*
 * Builds a TIFF float tag from doubles, narrowing each to float. It returns null if any value lies
 * outside the float range.
 */
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Image;

using System.Runtime.InteropServices;

[ComVisible(false)]
public sealed partial class TiffFloatTag : TiffArrayTag<float>
{
    internal static TiffFloatTag Create(TiffTagID id, double[] value)
    {
        float[] floats = new float[value.Length];
        for (int i = 0; i < value.Length; i++)
        {
            // NaN and infinities fail this test, so they also produce null.
            if (value[i] >= float.MinValue && value[i] <= float.MaxValue)
            {
                floats[i] = (float)value[i];
            }
            else
            {
                return null;
            }
        }
        // The property value keeps the original doubles, so precision lost in narrowing shows only
        // in the stored floats.
        return new TiffFloatTag(id, floats, new PropertyValue(value));
    }
}
