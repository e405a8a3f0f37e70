/// <summary>
/// Plain record of a path's first index, last index and whether it is closed, all zero or false by
/// default.
/// </summary>
internal class PathInfo
{
    public uint FirstIndex = 0;
    public uint LastIndex = 0;
    public bool IsClosed = false;
}
