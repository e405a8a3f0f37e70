/// <exclude/>
internal sealed class ZeroLengthAttribute : ItemRecord2
{
    /// <exclude/>
    internal ZeroLengthAttribute() : base(0) {}
}
