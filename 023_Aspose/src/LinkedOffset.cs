/// <summary>
/// Keeps one ushort offset alongside the ParentState given to its base, read and written through
/// the two Offset overloads.
/// </summary>
internal sealed class LinkedOffset : ParentState
{
    private ushort offset;

    internal LinkedOffset(ParentState parent)
        : base(parent)
    {
    }

    internal ushort Offset()
    {
        return offset;
    }

    internal void Offset(ushort value)
    {
        offset = value;
    }
}
