/// <summary>
/// Tags a method with an integer order, at most once per method and not inherited by overrides.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
internal sealed class MethodOrderAttribute : System.Attribute
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int Order;
    public MethodOrderAttribute(int order)
    {
        // Any int is kept as given, including negatives and duplicates across methods.
        Order = order;
    }
}
