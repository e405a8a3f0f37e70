/// <summary>
/// Exposes a value list as a document data handle. FromObject returns null for null and returns an
/// existing wrapper as is instead of nesting it; any other value goes into a new list. Wrap and
/// WrapAlternate build the list from a value source through two different ValueList2 factories.
/// </summary>
internal sealed class HandleWrapper2 : DocumentHandleBase
{
    private readonly ValueList2 values;
    private HandleWrapper2(ValueList2 values)
    {
        this.values = values;
    }
    public static HandleWrapper2 FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        if (value as HandleWrapper2 is HandleWrapper2 wrapper)
        {
            return wrapper;
        }
        return new HandleWrapper2(ValueList2.Create(value));
    }
    public static HandleWrapper2 Wrap(ValueSource2 source, bool flag)
    {
        return new HandleWrapper2(ValueList2.Create(source, flag));
    }
    public static HandleWrapper2 WrapAlternate(ValueSource2 source, bool flag)
    {
        return new HandleWrapper2(ValueList2.CreateAlternate(source, flag));
    }
    public override Asn1Object GetDataHandle()
    {
        return values;
    }
}
