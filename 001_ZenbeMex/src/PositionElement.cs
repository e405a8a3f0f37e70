using System.Numerics;

/// <summary>
/// Maps three float values to a position vector.
/// </summary>
internal sealed class PositionElement : ArrayMapper
{
    internal PositionElement(NodeGroup group)
        : base(CodecKind2.Position, 8, group)
    {
    }

    internal override Vector4 ReadVector4(ArraySlice<float> values)
    {
        // W is fixed at 1, so the vector is a point and translations apply to it.
        return new Vector4(values[0], values[1], values[2], 1f);
    }
}
