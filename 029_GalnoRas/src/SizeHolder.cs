/// <summary>
/// ValueNode created with base argument 1, optionally storing a private length.
/// </summary>
internal sealed class SizeHolder : ValueNode
{
    private int _length;

    public SizeHolder() : base(1)
    {
    }

    public SizeHolder(int length) : this()
    {
        _length = length;
    }
}
