using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// A container for embedded resources.
/// </summary>
internal static partial class EmbeddedAssemblyResolver
{
    private static readonly Assembly ownAssembly = typeof(EmbeddedAssemblyResolver).Assembly;
    private static volatile Dictionary<string, AssemblyEntry> entries;
    /// <summary>
    /// Thread-static, so the re-entry guard applies per thread. Other threads may resolve at the
    /// same time.
    /// </summary>
    [ThreadStatic]
    private static bool isResolving;

    static EmbeddedAssemblyResolver()
    {
    }

    /// <summary>
    /// Initializes the container.
    /// </summary>
    internal static void RegisterResolver()
    {
        // The handler is attached to ResourceResolve, so it sees every resource request in the
        // domain.
        AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
    }

    // Event handler.
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static Assembly OnResourceResolve(object sender, ResolveEventArgs e)
    {
        // Only requests raised by this assembly are served. All others are left to other handlers.
        if (e.RequestingAssembly != ownAssembly)
        {
            return null;
        }

        if (isResolving == true)
        {
            // We're in this method for some reason ourselves! Prevent a stack overflow.
            return null;
        }

        return Resolve(e.Name);
    }

    // The actual resolving method.
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static Assembly Resolve(string resource)
    {
        // The finally block clears the flag even if loading throws. Otherwise this thread would
        // never resolve again.
        isResolving = true;

        try
        {
            EnsureEntries();

            AssemblyEntry asmData;
            // Unknown names return null rather than throwing.
            if (!entries.TryGetValue(resource, out asmData))
                return null;

            Assembly asm = asmData.GetAssembly();
            return asm; // Got the assembly.
        }
        finally
        {
            isResolving = false;
        }
    }

    /// <summary>
    /// Initializes the resource dictionary when it's first needed.
    /// </summary>
    private static void EnsureEntries()
    {
        // Double-checked locking: entries is volatile and is assigned only after the dictionary is
        // filled, so readers never see a partial map.
        if (entries == null)
        {
            lock (ownAssembly) // Use the instance itself as the locker.
            {
                if (entries == null)
                {
                    string resData = StringDecoder.DecodeString(313181838);
                    // Entries are separated by ':' and take the form path|alias|alias. The first
                    // part names the assembly, and each later part becomes a key. An entry without
                    // '|' adds no keys. A repeated alias makes Dictionary.Add throw.
                    string[] resources = resData.Split(':');
                    Dictionary<string, AssemblyEntry> dict = new Dictionary<string, AssemblyEntry>(124, StringComparer.Ordinal);

                    for (int i = 0; i < resources.Length; i++)
                    {
                        string[] resNames = resources[i].Split('|');
                        AssemblyEntry asmInfo = new AssemblyEntry(resNames[0]);
                        // Associate with all aliases.
                        for (int j = 1; j != resNames.Length; j++)
                        {
                            dict.Add(resNames[j], asmInfo);
                        }
                    }

                    entries = dict;
                }
            }
        }
    }

    // An embedded assembly.
    private sealed partial class AssemblyEntry
    {
        private readonly string name;
        private volatile Assembly assembly;
        internal AssemblyEntry(string name)
        {
            this.name = name;
        }

        // Loads the embedded assembly, or loads it by name when it is not embedded.
        private static Assembly LoadAssembly(string resPath)
        {
            // The embedded copy is tried first. Assembly.Load by the same name is the fallback.
            Assembly asm = EmbeddedAssemblyLoader.TryLoad(resPath);
            if (asm == null)
            {
                asm = Assembly.Load(resPath);
            }

            return asm;
        }
    }
}
