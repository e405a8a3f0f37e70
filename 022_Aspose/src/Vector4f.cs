/// <summary>
/// Mutable value type with four float fields: X, Y, Z and W.
/// </summary>
internal struct Vector4f
{
    internal float X;
    internal float Y;
    internal float Z;
    internal float W;
}
