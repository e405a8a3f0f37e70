/*
 * Turns float component values into a Vector4. A single value fills all four lanes, so 0.5 gives
 * (0.5, 0.5, 0.5, 0.5); otherwise the first three values are used and W is set to 1.
 */
using System.Numerics;

internal sealed class Vector4Mapper : ArrayMapper
{
    internal Vector4Mapper(int scaleFactor, NodeGroup group)
        : base(CodecKind2.DeviceGray, scaleFactor, group)
    {
    }

    internal override Vector4 ToVector4(ArraySlice<float> theComponents)
    {
        if (theComponents.GetCount() == 1)
            return new Vector4(theComponents[0]);
        return new Vector4(theComponents[0], theComponents[1], theComponents[2], 1.0f);
    }
}
