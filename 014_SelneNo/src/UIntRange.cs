/// <summary>
/// Mutable pair of unsigned bounds, exposed as public Low and High fields.
/// </summary>
internal sealed class UIntRange
{
    public uint Low;

    public uint High;

    public UIntRange()
    {
    }
}
