/// <summary>
/// Every operation forwards to the shared EmbeddedResourceLoader2 instance, passing its resource
/// stream, an identifier string and the arguments. The static constructor makes one such call
/// before first use, the constructor passes the new instance and its value, and MatchesOther passes
/// both instances and casts the result to bool.
/// </summary>
internal sealed class RuntimeProxy
{
    internal RuntimeProxy(string value)
    {
        Initialize(value);
    }

    static RuntimeProxy()
    {
        EmbeddedResourceLoader2.GetInstance().Invoke(EmbeddedResourceLoader2.GetResourceStream(), "]<JQE\\$i]b", null);
    }

    internal bool MatchesOther(RuntimeProxy other)
    {
        object[] args = new object[] { this, other };
        return (bool)EmbeddedResourceLoader2.GetInstance().InvokeFunction(EmbeddedResourceLoader2.GetResourceStream(), "%'m.B\\$i]U", args);
    }

    internal static RuntimeProxy GetDefault()
    {
        return gDefault;
    }

    private void Initialize(string value)
    {
        object[] args = new object[] { this, value };
        EmbeddedResourceLoader2.GetInstance().Invoke(EmbeddedResourceLoader2.GetResourceStream(), "%C!+A\\$i]`", args);
    }

    private static readonly RuntimeProxy gDefault;
    private readonly ValueList<object> mValues;

    private sealed class PrivateState
    {
        public char symbol;
        public ValueList<int> counts;
        public ValueList<SymbolEntry> items;
    }
}
