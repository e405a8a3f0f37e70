/// <summary>
/// Reads a value by casting this object to ValueWrapper2&lt;T&gt;, and a wrong T throws
/// InvalidCastException.
/// </summary>
internal abstract class ValueHolderBase
{
    public T GetValue<T>()
    {
        return ((ValueWrapper2<T>)this).Value;
    }
}
