/// <summary>
/// Passes two fixed rows to the base: one of one value, one of three.
/// </summary>
internal sealed class FixedIntTable : hsp
{
    /// <summary>
    /// Creates new instance of this class.
    /// </summary>
    public FixedIntTable() : base(
        new int[][]
        {
            new int[] { 7 },
            new int[] { 3, 5, 1 }
        })
    {
    }
}
