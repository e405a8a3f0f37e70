/// <summary>
/// Every member calls NotSupportedHelper.d() before a placeholder return, so 0 and null are reached
/// only if that call returns.
/// </summary>
internal sealed class PlaceholderCollection : NodeBase
{
    public PlaceholderCollection()
    {
    }

    public int GetStatus()
    {
        NotSupportedHelper.d();
        return 0;
    }

    public new Blob this[int index]
    {
        get
        {
            NotSupportedHelper.d();
            return null;
        }
    }
}
