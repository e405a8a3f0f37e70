/*
 * Holds a name-keyed dictionary of ServiceRegistry entries and shares one instance through the
 * static Instance field. The dictionary is loaded once at construction, either from the platform
 * default file or from a path the caller gives. Every lookup and change takes the syncRoot lock,
 * so Resolve, Find, AddEntries and RemoveEntries run one at a time against each other and against
 * loading. Resolve goes from a name to its registry, asks that registry for a Candidate matching
 * the context, and returns the candidate's host.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class CatalogRegistry
{
    private Dictionary<string, ServiceRegistry> entries;

    private readonly object syncRoot = new object();

    public CatalogRegistry(string path)
    {
        // Null and empty paths are both rejected with ArgumentNullException.
        if (string.IsNullOrEmpty(path))
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596869704));
        }

        // Trailing backslashes are stripped so that a path ending in a separator still matches the
        // default path, and the comparison then ignores case.
        string fullPath = Path.GetFullPath(path).TrimEnd(new char[2] { '\\', '\\' });
        // This call is not guarded here, so on a platform where GetDefaultPath throws
        // NotSupportedException the constructor throws too.
        string defaultPath = GetDefaultPath();
        if (string.Compare(fullPath, defaultPath, StringComparison.CurrentCultureIgnoreCase) == 0)
        {
            LoadDefault();
        }
        else
        {
            // Unlike LoadDefault, this path does not catch exceptions from RegistryLoader.Load, so
            // they reach the caller.
            LoadFrom(path);
        }
    }

    private CatalogRegistry()
    {
        LoadDefault();
    }

    public static readonly CatalogRegistry Instance = new CatalogRegistry();

    public Dictionary<string, ServiceRegistry> GetEntries()
    {
        lock (syncRoot)
        {
            return new Dictionary<string, ServiceRegistry>(this.entries, this.entries.Comparer);
        }
    }

    public DocumentHost Resolve(string name, LookupContext context)
    {
        lock (syncRoot)
        {
            DocumentHost host = null;
            if (this.entries.TryGetValue(name, out var value))
            {
                Candidate candidate = value.Find(context);
                // The result stays null when the name is unknown or when no candidate fits the
                // context.
                if (candidate != null)
                {
                    host = candidate.GetHost();
                }
            }

            return host;
        }
    }

    public ServiceRegistry Find(string name)
    {
        lock (syncRoot)
        {
            if (!this.entries.TryGetValue(name, out var value))
            {
                // When the name is not a key, this falls back to the first registry in dictionary
                // order whose Contains accepts the name, and returns null if none does.
                foreach (ServiceRegistry registry in this.entries.Values)
                {
                    if (registry.Contains(name))
                    {
                        value = registry;
                        break;
                    }
                }
            }

            return value;
        }
    }

    public void AddEntries(Dictionary<string, ServiceRegistry> items)
    {
        lock (syncRoot)
        {
            foreach (KeyValuePair<string, ServiceRegistry> item in items)
            {
                // An existing key is overwritten, so the last duplicate wins.
                this.entries[item.Key] = item.Value;
            }
        }
    }

    public void RemoveEntries(Dictionary<string, ServiceRegistry> items)
    {
        lock (syncRoot)
        {
            foreach (KeyValuePair<string, ServiceRegistry> item in items)
            {
                // Only the keys are used, and keys that are absent are skipped.
                this.entries.Remove(item.Key);
            }
        }
    }

    private void LoadDefault()
    {
        lock (syncRoot)
        {
            string defaultPath = null;
            try
            {
                defaultPath = GetDefaultPath();
            }
            catch (NotSupportedException)
            {
            }

            if (defaultPath != null)
            {
                try
                {
                    RegistryLoader loader = new RegistryLoader();
                    this.entries = loader.ReadFile(defaultPath);
                }
                catch (Exception)
                {
                }
            }

            // A failed lookup or read above leaves entries null, so the registry always ends up
            // with at least an empty dictionary.
            if (this.entries == null)
            {
                this.entries = new Dictionary<string, ServiceRegistry>();
            }
        }
    }

    private void LoadFrom(string path)
    {
        lock (syncRoot)
        {
            this.entries = RegistryLoader.Load(path);
        }
    }

    private string GetDefaultPath()
    {
        switch (Environment.OSVersion.Platform)
        {
            // Unix yields a fixed path and three platforms throw NotSupportedException. Every
            // other platform combines an environment variable's value with a file name.
            case PlatformID.Unix:
                return ResourceCache.Lookup(596713289);
            case PlatformID.MacOSX:
                throw new NotSupportedException(ResourceCache.Lookup(596870553));
            case PlatformID.Other:
                throw new NotSupportedException(ResourceCache.Lookup(596870625));
            case (PlatformID)128:
                throw new NotSupportedException(ResourceCache.Lookup(596870606));
            default:
                return Path.Combine(Environment.GetEnvironmentVariable(ResourceCache.Lookup(596870440)), ResourceCache.Lookup(596705628));
        }
    }
}
