/*
 * Opens an embedded manifest resource through StreamDecryptor, caching one stream per thread, and
 * hands out BindingBuilder objects over one shared TagTable. The first GetHandle call creates the
 * table and runs Initialize, which passes that stream and the builder to the builder's d method.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

internal static class EmbeddedResources {
    private static TagTable tagTable;

    /// <summary>
    /// ThreadStatic, so each thread opens and caches its own stream.
    /// </summary>
    [ThreadStatic]
    private static System.IO.Stream resourceStream;

    public static string GetResourceName() {
        return StringTable.d(2013327112);
    }

    public static System.IO.Stream GetResourceStream() {
        if (resourceStream == null) {
            resourceStream = StreamDecryptor.OpenDecryptedStream(
                typeof(EmbeddedResources).Assembly.GetManifestResourceStream("0978a0f8c68d472c58d50dda8e94c077"),
                new byte[128] /* resource key placeholder */
,GetResourceName()
            );
        }
        return resourceStream;
    }

    internal static void Initialize(BindingBuilder builder) {
        object[] args = new object[1];
        args[0] = builder;
        GetHandle().d(GetResourceStream(), "**ciW=]em4", args);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public static BindingBuilder GetHandle() {
        // tagTable is set before Initialize runs, and Initialize calls GetHandle again; the nested
        // call then sees the table and skips initialization. The Synchronized lock is reentrant,
        // so the nested call on the same thread does not block.
        bool flag = false;
        if (tagTable == null) {
            tagTable = new TagTable();
            flag = true;
        }
        BindingBuilder builder = new BindingBuilder(tagTable);
        if (flag) {
            Initialize(builder);
        }
        return builder;
    }
}
