/// <summary>
/// Parser base that holds one key entry; anyone can read it, but only subclasses set it.
/// </summary>
internal abstract class TaskBase : RecordParser4
{
    private IIndexedEntry keyData;

    protected TaskBase()
    {
    }

    public IIndexedEntry GetKeyData()
    {
        return keyData;
    }

    protected void SetKeyData(IIndexedEntry value)
    {
        keyData = value;
    }
}
