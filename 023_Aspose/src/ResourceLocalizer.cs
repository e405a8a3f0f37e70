/// <summary>
/// Returns as an int what ResourceHost's invoker yields when called on its resource stream with the
/// key as the only argument.
/// </summary>
[MarkerAttribute2]
internal static class ResourceLocalizer
{
    [MarkerAttribute2]
    internal static int Localize(string key)
    {
        return (int)ResourceHost.GetInvoker().Invoke(ResourceHost.GetResourceStream(), "", new object[] { key });
    }
}
