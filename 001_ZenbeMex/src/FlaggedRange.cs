/// <summary>
/// Attaches one boolean flag to a BitSet built from two integers.
/// </summary>
internal sealed class FlaggedRange : BitSet
{
    internal bool flagged;

    internal FlaggedRange(int d, int e, bool x)
        : base(d, e)
    {
        flagged = x;
    }
}
