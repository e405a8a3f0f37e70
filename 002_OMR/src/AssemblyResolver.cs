/*
 * Resolves failed manifest-resource lookups made by the containing assembly by mapping the
 * requested name to an assembly that holds it, and loads that assembly at most once per entry.
 * OnResourceResolve filters requests and guards against re-entry with a per-thread flag.
 * FindAssembly builds the name map on first use and looks the name up, and each AssemblyEntry
 * loads its assembly only when first asked. The map and every loaded assembly are shared across
 * threads and are built with double-checked locking. RegisterResolver must run before any resource
 * lookup that this class should answer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Reflection;

internal static class AssemblyResolver
{
  /// <summary>
  /// Serves as the filter for requesting assemblies and as the lock object while the map is built.
  /// </summary>
  private static readonly Assembly hostAssembly;
  /// <summary>
  /// Maps each lookup key to its entry and stays null until EnsureEntryMap publishes it; volatile
  /// so other threads see only the finished dictionary.
  /// </summary>
  private static volatile Dictionary<string, AssemblyResolver.AssemblyEntry> entryMap;
  /// <summary>
  /// Per-thread flag set while FindAssembly runs, so a resource lookup raised while an assembly
  /// loads returns null instead of recursing.
  /// </summary>
  [ThreadStatic]
  private static bool isResolving;

  static AssemblyResolver()
  {
    AssemblyResolver.hostAssembly = typeof (AssemblyResolver).Assembly;
  }

  internal static void RegisterResolver() => AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(AssemblyResolver.OnResourceResolve);

  [MethodImpl(MethodImplOptions.NoInlining)]
  private static Assembly OnResourceResolve(object sender, ResolveEventArgs e)
  {
    // Only requests made by the host assembly are answered; any other requester gets null so other
    // handlers can respond.
    if (e.RequestingAssembly != AssemblyResolver.hostAssembly)
      return null;
    return !AssemblyResolver.isResolving ? AssemblyResolver.FindAssembly(e.Name) : null;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private static Assembly FindAssembly(string fullName)
  {
    // Cleared in finally so that an exception during loading does not leave this thread unable to
    // resolve again.
    AssemblyResolver.isResolving = true;
    try
    {
      AssemblyResolver.EnsureEntryMap();
      AssemblyResolver.AssemblyEntry entry;
      return !AssemblyResolver.entryMap.TryGetValue(fullName, out entry) ? null : entry.GetAssembly();
    }
    finally
    {
      AssemblyResolver.isResolving = false;
    }
  }

  private static void EnsureEntryMap()
  {
    if (AssemblyResolver.entryMap != null)
      return;
    // Double-checked: a thread that was waiting on the lock finds the map already set and returns.
    lock (AssemblyResolver.hostAssembly)
    {
      if (AssemblyResolver.entryMap != null)
        return;
      // Entries are separated by ':' and split on '|'; the first part is the name handed to the
      // loader and the rest are lookup keys, so "a|x|y" maps both x and y to one entry for "a". An
      // entry with no keys adds nothing, and a repeated key makes Dictionary.Add throw.
      string[] entries = StringResolver.Lookup(-1098470231).Split(':');
      int entriesCount = entries.Length;
      Dictionary<string, AssemblyResolver.AssemblyEntry> dictionary = new Dictionary<string, AssemblyResolver.AssemblyEntry>(2, StringComparer.Ordinal);
      for (int entryIndex = 0; entryIndex != entriesCount; ++entryIndex)
      {
        string entryText = entries[entryIndex];
        string[] parts = entryText.Split('|');
        AssemblyResolver.AssemblyEntry entry = new AssemblyResolver.AssemblyEntry(parts[0]);
        int partsCount = parts.Length;
        for (int partIndex = 1; partIndex != partsCount; ++partIndex)
        {
          string key = parts[partIndex];
          dictionary.Add(key, entry);
        }
      }
      // Assigned only after every key is added, so readers never see a partly filled map.
      AssemblyResolver.entryMap = dictionary;
    }
  }

  private sealed class AssemblyEntry
  {
    private readonly string resourceName;
    private volatile Assembly loadedAssembly;

    internal AssemblyEntry(string resourceName) => this.resourceName = resourceName;

    internal Assembly GetAssembly()
    {
      if (this.loadedAssembly == null)
      {
        // Locks on the entry itself, so two keys that share one entry still load it only once.
        lock (this)
        {
          if (this.loadedAssembly == null)
            this.loadedAssembly = AssemblyResolver.AssemblyEntry.Load(this.resourceName);
        }
      }
      return this.loadedAssembly;
    }

    /// <summary>
    /// Tries AssemblyLoader first and falls back to Assembly.Load with the same name when that
    /// returns null.
    /// </summary>
    private static Assembly Load(string assemblyName) => AssemblyLoader.LoadAssembly(assemblyName) ?? Assembly.Load(assemblyName);
  }
}
