internal static partial class EmbeddedAssemblyResolver
{
    private sealed partial class AssemblyLocator
    {
        private readonly string assemblyName;

        private volatile System.Reflection.Assembly assembly;

        internal AssemblyLocator(string name)
        {
            assemblyName = name;
        }

        /// <summary>
        /// Tries AssemblyLoader first and falls back to System.Reflection.Assembly.Load only when
        /// it returns null.
        /// </summary>
        private static System.Reflection.Assembly LoadAssembly(string name)
        {
            return AssemblyLoader.LoadAssemblyByName(name) ?? System.Reflection.Assembly.Load(name);
        }
    }

    private static readonly System.Reflection.Assembly ownAssembly;

    /// <summary>
    /// Built lazily by EnsureLocators and published only after it is complete; volatile so other
    /// threads see the finished dictionary, never a partial one.
    /// </summary>
    private static volatile System.Collections.Generic.Dictionary<string, EmbeddedAssemblyResolver.AssemblyLocator> locators;

    /// <summary>
    /// Per-thread reentrancy guard, so a resolve triggered while already resolving on the same
    /// thread returns null instead of recursing.
    /// </summary>
    [System.ThreadStatic]
    private static bool isResolving;

    static EmbeddedAssemblyResolver()
    {
        ownAssembly = typeof(EmbeddedAssemblyResolver).Assembly;
    }

    internal static void RegisterResourceResolver()
    {
        System.AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static System.Reflection.Assembly OnResourceResolve(object sender, System.ResolveEventArgs args)
    {
        if (args.RequestingAssembly == ownAssembly)
        {
            return ResolveByName(args.Name);
        }
        return null;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static System.Reflection.Assembly ResolveByName(string name)
    {
        EmbeddedAssemblyResolver.AssemblyLocator value;
        // A nested request on the same thread ends here; the finally block below clears the flag
        // even if lookup throws.
        if (isResolving)
        {
            return null;
        }
        try
        {
            isResolving = true;
            EnsureLocators();
            // Unknown names, including any not listed in the resource string, fall through to
            // null.
            if (locators.TryGetValue(name, out value))
            {
                return value.GetAssembly();
            }
        }
        finally
        {
            isResolving = false;
        }
        return null;
    }

    private static void EnsureLocators()
    {
        // Double-checked lock on this assembly object: the outer test skips locking once built,
        // and the inner test stops a second thread from rebuilding.
        if (locators == null)
        {
            System.Reflection.Assembly lockObject = ownAssembly;
            System.Threading.Monitor.Enter(lockObject);
            try
            {
                if (locators == null)
                {
                    // The list is colon-separated; each entry is pipe-separated, with the assembly
                    // name first and then the request names that map to it.
                    string[] entries = ResourceStrings2.GetString(-922955043).Split(':');
                    System.Collections.Generic.Dictionary<string, EmbeddedAssemblyResolver.AssemblyLocator> dictionary = new System.Collections.Generic.Dictionary<string, EmbeddedAssemblyResolver.AssemblyLocator>(41, System.StringComparer.Ordinal);
                    int i = 0;
                    int entryCount = entries.Length;
                    for (; i < entryCount; i++)
                    {
                        // An entry with no pipe still creates a locator but adds no keys for it.
                        string[] parts = entries[i].Split('|');
                        EmbeddedAssemblyResolver.AssemblyLocator value = new EmbeddedAssemblyResolver.AssemblyLocator(parts[0]);
                        int j = 1;
                        for (int partCount = parts.Length; j != partCount; j++)
                        {
                            string key = parts[j];
                            // Several keys can share one locator; Dictionary.Add throws if the
                            // same key appears twice across entries.
                            dictionary.Add(key, value);
                        }
                    }
                    locators = dictionary;
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(lockObject);
            }
        }
    }
}
