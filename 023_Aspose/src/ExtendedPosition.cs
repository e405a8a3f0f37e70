/// <summary>
/// Extends ParentState with an unsigned width and a signed offset, stored and returned as given
/// without checks.
/// </summary>
internal sealed class ExtendedPosition : ParentState
{
    ushort width;
    short offset;
    /// <summary>
    /// Both fields stay zero until their setters run.
    /// </summary>
    internal ExtendedPosition(ParentState parent)
        : base(parent)
    {
    }

    internal ushort GetWidth()
    {
        return width;
    }

    internal void SetWidth(ushort value)
    {
        width = value;
    }

    internal short GetOffset()
    {
        return offset;
    }

    internal void SetOffset(short value)
    {
        offset = value;
    }
}
