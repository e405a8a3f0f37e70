/// <summary>
/// Holds a single stream reader reference that can be set and read; it starts null.
/// </summary>
internal sealed class TypedValueHolder
{ private IStreamReader reader; 
    public TypedValueHolder()
    {
    }
    public IStreamReader GetValue()
    {
        return this.reader;
    }
    public void SetValue(IStreamReader reader)
    {
        this.reader = reader;
    } }
