/// <summary>
/// Turns a string into an integer by passing it as the only argument to a handle that
/// EmbeddedResources invokes on its resource stream.
/// </summary>
[MarkerAttribute2]
internal static class StringResolver
{
    [MarkerAttribute2]
    internal static int Resolve(string value)
    {
        var args = new object[1];
        args[0] = value;
        return (int)EmbeddedResources.GetHandle().Invoke(EmbeddedResources.GetResourceStream(), "m9F\")=]el6", args);
    }
}
