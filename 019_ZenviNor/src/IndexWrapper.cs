/// <summary>
/// Holds a single integer code.
/// </summary>
internal sealed class IndexWrapper
{
    /// <summary>
    /// The code
    /// </summary>
    private readonly int code;
    
    internal IndexWrapper(int code)
    {
        this.code = code;
    }
    
    internal int GetCode()
    {
        return code;
    }
}
