/// <summary>
/// Shape record that holds two unsigned 16-bit values with plain get and set accessors.
/// </summary>
internal sealed class UShortPair2 : ShapeRecord5
{
    ushort first;

    ushort second;

    internal ushort GetFirst() => first;

    internal void SetFirst(ushort value) => first = value;

    internal ushort GetSecond() => second;

    internal void SetSecond(ushort value) => second = value;
}
