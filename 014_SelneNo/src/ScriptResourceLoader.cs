/*
 * Lazily opens a per-thread resource stream and runs it on a single shared eh instance.
 */
using System;
using System.ComponentModel.Design;
using System.IO;

internal static class ScriptResourceLoader
{
    private static eh engine;

    [ThreadStatic]
    private static Stream resourceStream;

    public static string GetResourceKey()
    {
        return StringTable.GetString(1522930955);
    }

    public static Stream GetResourceStream()
    {
        if (resourceStream == null)
        {
            resourceStream = u.nlx(typeof(ScriptResourceLoader).Assembly.GetManifestResourceStream("08392483ac5041f1317c997f97ed534b"), new byte[0],
                GetResourceKey());
        }

        return resourceStream;
    }

    internal static void InvokeStartup(ResourceInvoker invoker)
    {
        object[] args = new object[1] { invoker };

        GetSharedEngine().nzs(GetResourceStream(), "", args);
    }

    /// <summary>
    /// Synchronized ensures the shared instance is created only once. On that first call,
    /// InvokeStartup calls back into this method; the lock is re-entrant and engine is already set,
    /// so the nested call skips startup. Each call returns a new ResourceInvoker over the same
    /// engine.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public static ResourceInvoker GetSharedEngine()
    {
        bool created = default(bool);
        if (engine == null)
        {
            engine = new eh();
            created = true;
        }

        ResourceInvoker invoker = new ResourceInvoker(engine);
        if (created)
        {
            InvokeStartup(invoker);
        }

        return invoker;
    }
}
