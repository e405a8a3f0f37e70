/// <summary>
/// Shape record that holds two signed 16-bit values with plain get and set accessors.
/// </summary>
internal sealed class ShortPair2 : ShapeRecord5
{
    short first;

    short second;

    internal short GetFirst() => first;

    internal void SetFirst(short value) => first = value;

    internal short GetSecond() => second;

    internal void SetSecond(short value) => second = value;
}
