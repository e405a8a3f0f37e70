/// <summary>
/// Returns the given table unchanged: the same array reference, with no copy and no change to its
/// contents.
/// </summary>
internal sealed class IdentityTableTransform : IShortMatrixFilter
{
    public short[][] Transform(short[][] table)
    {
        return (table);
    }
}
