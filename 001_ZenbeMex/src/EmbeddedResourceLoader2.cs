using System;

/// <summary>
/// Loads an encrypted embedded resource and runs it in a script host.
/// </summary>
internal static class EmbeddedResourceLoader2
{
    public static string GetResourceName()
    {
        return StringTable.cgza(1247081199);
    }

    public static System.IO.Stream GetResourceStream()
    {
        if (resourceStream == null)
        {
            // The field is thread-static, so each thread decrypts and caches its own stream. Later
            // calls on that thread return it at whatever position it was left.
            resourceStream = ResourceDecryptor.emga(typeof(EmbeddedResourceLoader2).Assembly.GetManifestResourceStream("473b620b6161491b0c4a118884f4015d"), new byte[128], GetResourceName());
        }

        return resourceStream;
    }

    internal static void Initialize(ScriptHost host)
    {
        object[] arguments = new object[] { host };
        GetInstance().eaft(GetResourceStream(), "KsItf\\$i]P", arguments);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public static ScriptHost GetInstance()
    {
        // Synchronized, so only one loader is ever created. Only the call that creates it runs
        // Initialize.
        bool created = default;
        if (loader == null)
        {
            loader = new ResourceLoader();
            created = true;
        }

        ScriptHost result = new ScriptHost(loader);

        if (created)
        {
            // Initialize calls GetInstance again on the same thread. The lock is reentrant and the
            // loader is already set, so that call does not initialise again.
            Initialize(result);
        }

        return result;
    }

    private static ResourceLoader loader;

    [System.ThreadStatic]
    private static System.IO.Stream resourceStream;
}
