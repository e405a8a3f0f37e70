using System;
using System.IO;

/// <summary>
/// Decrypts an embedded resource and hands it, with a shared client proxy, to the handler once per
/// process.
/// </summary>
static class EmbeddedResourceLoader
{
    static readonly byte [] ResourceKeyPlaceholder = new byte [128];

    static ClientCore core;
    
    [ThreadStatic]
    static Stream stream;
    
    public static string GetResourceName ()
    {
        return StringPool.Lookup (-187752088);
    }
    
    public static Stream GetResourceStream ()
    {
        // The stream field is thread-static, so each thread decrypts its own copy on first use.
        if (stream is null) {
            stream = EncryptedStreamFactory.DecryptStream (typeof (EmbeddedResourceLoader).Assembly.GetManifestResourceStream ("a2dfe1d6d64e44134c310332b15bdd60"), ResourceKeyPlaceholder, GetResourceName ());
        }
        return stream;
    }
    
    internal static void Dispatch (ClientProxy proxy)
    {
        object [] args = new object[1];
        args[0] = proxy;
        GetHandler ().bjmc (GetResourceStream (), "#t.9Q5sRe)", args);
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public static ClientProxy GetHandler ()
    {
        bool created = false;
        // Synchronized, so only one caller creates the core and only that caller runs Dispatch;
        // later callers get a new proxy over the same core.
        if (core is null) {
            core = new ClientCore ();
            created = true;
        }
        ClientProxy proxy = new ClientProxy (core);
        if (created) {
            Dispatch (proxy);
        }
        return proxy;
    }
}
