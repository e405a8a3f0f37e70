/// <summary>
/// Shape record that holds four signed 16-bit values with plain get and set accessors and no
/// validation, named first through fourth.
/// </summary>
internal sealed class ShortQuad2 : ShapeRecord5
{
    short first;

    short second;

    short third;

    short fourth;

    internal short GetFirst() => first;

    internal void SetFirst(short value) => first = value;

    internal short GetSecond() => second;

    internal void SetSecond(short value) => second = value;

    internal short GetThird() => third;

    internal void SetThird(short value) => third = value;

    internal short GetFourth() => fourth;

    internal void SetFourth(short value) => fourth = value;
}
