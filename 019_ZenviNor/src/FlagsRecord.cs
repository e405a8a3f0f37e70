/// <summary>
/// Record holding a flags value.
/// </summary>
internal sealed class FlagsRecord : ShapeRecord5
{
    private ushort _flags;

    /// <summary>
    /// The flags are stored raw; no bits are checked or masked here.
    /// </summary>
    internal ushort GetFlags10()
    {
        return _flags;
    }

    internal void SetFlags(ushort value)
    {
        _flags = value;
    }
}
