/// <summary>
/// A style node that passes the long and byte array to its base and stores the OperationCode given
/// at construction. It always reports BlendMode.Normal as its property value.
/// </summary>
internal sealed class ContextBlock : StyleNodeBase
{
    private OperationCode context;
    
    internal ContextBlock(long a, byte[] b, OperationCode c)
        :
        base(a, b)
    {
        SetContext(c);
    }
    
    [System.Runtime.CompilerServices.SpecialName]
    internal override BlendMode GetPropertyValue()
    {
        return BlendMode.Normal;
    }
    
    internal OperationCode GetContext()
    {
        OperationCode a = context;
        return a;
    }
    
    private void SetContext(OperationCode a)
    {
        context = a;
    }
}
