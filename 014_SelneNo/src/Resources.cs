/// <summary>
/// Lazily opens an embedded manifest resource through StreamDecryptor.mvk and caches the stream per
/// thread. GetInvoker is synchronized; it creates one shared Container2 on first use and wraps it
/// in a new BridgeInvoker on every call. That first call also runs Initialize, which passes the
/// stream and an invoker to cxyk.
/// </summary>
internal static class Resources {
    private static Container2 container;
    [System.ThreadStatic]
    private static System.IO.Stream resourceStream;
    public static string GetResourceName() {
        return StringDecoder.DecodeString(312690281);
    }
    public static System.IO.Stream OpenResource() {
        if (resourceStream == null) {
            resourceStream = StreamDecryptor.mvk(typeof(Resources).Assembly.GetManifestResourceStream("13052d8986e9435afe143c0459786729"), System.Text.Encoding.ASCII.GetBytes("RESOURCE_KEY_PLACEHOLDER"), GetResourceName());
        }
        return resourceStream;
    }
    internal static void Initialize(BridgeInvoker invoker) {
        object[] arguments = new object[1];
        arguments[0] = invoker;
        GetInvoker().cxyk(OpenResource(), "Si8J`1,CU<", arguments);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public static BridgeInvoker GetInvoker() {
        bool created = false;
        if (container == null) {
            container = new Container2();
            created = true;
        }
        BridgeInvoker invoker = new BridgeInvoker(container);
        if (created) {
            // Initialize calls GetInvoker again on this thread; the lock is reentrant and
            // container is already set, so no further Initialize follows.
            Initialize(invoker);
        }
        return invoker;
    }
}
