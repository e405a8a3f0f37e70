/// <summary>
/// State node attached to a parent StateBase that holds a 16-bit tag, read and set through the two
/// Tag overloads.
/// </summary>
internal sealed class TaggedStream : StateBase
{
    private ushort tag;

    internal TaggedStream(StateBase parent)
        : base(parent)
    {
    }

    internal ushort Tag()
    {
        return tag;
    }

    internal void Tag(ushort value)
    {
        tag = value;
    }
}
