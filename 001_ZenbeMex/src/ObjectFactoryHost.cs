/// <summary>
/// Keeps one static resolver that SetFactory assigns, and forwards both creation calls to it.
/// </summary>
internal static class ObjectFactoryHost
{
    private static IAsyncResolver factory;

    public static void SetFactory(IAsyncResolver resolver) {
        factory = resolver;
    }

    internal static IValueFactory2 CreateFromBytes(int author, int timestamp, byte[] data) {
        return factory.aicp(author, timestamp, data);
    }

    internal static IExtendedCounterSet TryCreate(object cell) {
        // Any exception, including one caused by the resolver never having been set, is swallowed
        // and turned into a null result.
        try { return factory.aicp(cell); } catch {}
        return null;
    }
}
