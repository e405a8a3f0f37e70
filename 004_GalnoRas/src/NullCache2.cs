/// <summary>
/// Cache that stores nothing: Set discards its arguments, TryGetValue always reports a miss with a
/// null value, and GetKeys yields no keys; one shared Instance is exposed.
/// </summary>
internal sealed class NullCache2 : global::GalnoRas.Annotation.Cache.ICache
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly NullCache2 Instance = new NullCache2();
    public void Set(string key, object value) { }
    public bool TryGetValue(string key, out object value)
    {
        value = null;
        return false;
    }
    public global::System.Collections.Generic.IEnumerable<string> GetKeys(string keySearchPattern)
    {
        yield break;
    }
}
