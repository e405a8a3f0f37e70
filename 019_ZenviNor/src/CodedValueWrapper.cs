/*
 * Wraps a CodedValue through the Create factory and gives each wrapper its own ValueStore, which
 * GetStore returns as the same instance every time.
 */
#pragma warning disable

internal sealed class CodedValueWrapper : TypedWrapper
{private readonly ValueStore store = new ValueStore();
    private CodedValueWrapper(CodedValue value) : base(value)
    {
    }
    internal static CodedValueWrapper Create(CodedValue value)
    {
        CodedValueWrapper wrapper = new CodedValueWrapper(value); return wrapper;
    }
    public ValueStore GetStore()
    {
        return store;
    }
}
