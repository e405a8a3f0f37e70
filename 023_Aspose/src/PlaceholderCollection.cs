/// <summary>
/// Every member calls NotSupportedHelper.Throw() before a placeholder return, so 0 and null are reached
/// only if that call returns.
/// </summary>
internal sealed class PlaceholderCollection : NodeBase
{
    public PlaceholderCollection()
    {
    }

    public int GetStatus()
    {
        NotSupportedHelper.Throw();
        return 0;
    }

    public new Blob this[int index]
    {
        get
        {
            NotSupportedHelper.Throw();
            return null;
        }
    }
}
