using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Every read and write of profiles goes through syncRoot; GetEntries hands out a copy.
/// </summary>
internal sealed class FontRegistry2
{
    /// <summary>
    /// Dictionary containing all printer profiles
    /// </summary>
    private Dictionary<string, CacheEntry> profiles;
    /// <summary>
    /// Lock object.
    /// </summary>
    private readonly object syncRoot = new object();

    public FontRegistry2(string folder)
    {
        if (string.IsNullOrEmpty(folder))
        {
            throw new ArgumentNullException(StringTable.GetString(2013489016));
        }

        // Check default folder.
        string fullPath = Path.GetFullPath(folder).TrimEnd('\\', '\\');
        string defaultFolder = GetDefaultProfileFolder();
        // Paths are compared case-insensitively, so any spelling of the default folder takes the
        // default loader, which swallows load errors.
        if (string.Compare(fullPath, defaultFolder, StringComparison.CurrentCultureIgnoreCase) == 0)
        {
            LoadDefaultProfiles();
        }
        else
        {
            // Unlike the default path, errors raised while loading here reach the caller.
            LoadProfiles(folder);
        }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    private FontRegistry2()
    {
        // Backs Default, which the static initializer builds once per process.
        LoadDefaultProfiles();
    }

    /// <summary>
    /// Shared instance
    /// </summary>
    public static readonly FontRegistry2 Default = new FontRegistry2();

    /// <summary>
    /// Gets printer dictionary object.
    /// </summary>
    /// <returns> </returns>
    public Dictionary<string, CacheEntry> GetEntries()
    {
        lock (this.syncRoot)
        {
            return new Dictionary<string, CacheEntry>(this.profiles, this.profiles.Comparer);
        }
    }

    /// <summary>
    /// Retrieves the item stored in a printer profile for the given style.
    /// </summary>
    /// <param name="name">Printer name. </param>
    /// <param name="style">Style to look up. </param>
    /// <returns> </returns>
    public CachedItem Resolve(string name, FontStyle2 style)
    {
        CachedItem result;
        lock (this.syncRoot)
        {
            result = null;
            CacheEntry entry;
            // A null name makes TryGetValue throw ArgumentNullException.
            if (this.profiles.TryGetValue(name, out entry))
            {
                EntryLookup lookup = entry.GetLookup(style);
                if (lookup != null)
                    result = lookup.GetItem();
            }
        }
        return result;
    }

    /// <summary>
    /// Retrieves printer profile.
    /// </summary>
    /// <param name="name">Printer name.</param>
    /// <returns> </returns>
    public CacheEntry FindEntry(string name)
    {
        CacheEntry result;
        lock (this.syncRoot)
        {
            // The exact key wins first. Otherwise the first entry whose Matches accepts the name
            // is used, and with several matches, which one wins depends on dictionary enumeration
            // order.
            if (!this.profiles.TryGetValue(name, out result))
            {
                foreach (var entry in this.profiles.Values)
                {
                    if (entry.Matches(name))
                    {
                        result = entry;
                        break;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Adds printer profile objects to the dictionary, replacing existing entries with the same key.
    /// </summary>
    /// <param name="entries"></param>
    public void AddEntries(Dictionary<string, CacheEntry> entries)
    {
        lock (this.syncRoot)
        {
            foreach (var pair in entries)
            {
                // The indexer overwrites, so a later key replaces an earlier profile instead of
                // throwing. A null entries argument throws.
                this.profiles[pair.Key] = pair.Value;
            }
        }
    }

    /// <summary>
    /// Removes printer profile object from dictionary.
    /// </summary>
    /// <param name="entries"></param>
    public void RemoveEntries(Dictionary<string, CacheEntry> entries)
    {
        lock (this.syncRoot)
        {
            foreach (var pair in entries)
            {
                //no exception is thrown if the key has not been found
                this.profiles.Remove(pair.Key);
            }
        }
    }

    /// <summary>
    /// Initializes printing profiles from the default profile folder.
    /// </summary>
    private void LoadDefaultProfiles()
    {
        lock (this.syncRoot)
        {
            string folder = null;
            // On unsupported platforms folder stays null and the registry starts empty. Other
            // exceptions from the lookup are not caught here.
            try
            {
                folder = GetDefaultProfileFolder();
            }
            catch (NotSupportedException)
            {
            }

            if (folder != null)
            {
                try
                {
                    EntryLoader loader = new EntryLoader();
                    // Any load failure leaves profiles as it was before this call.
                    this.profiles = loader.Load(folder);
                }
                catch (Exception)
                {
                    // Just ignore invalid file.
                }
            }
            // Guarantees profiles is never null after default loading, so lookups need no null
            // check.
            if (this.profiles == null)
                this.profiles = new Dictionary<string, CacheEntry>();
        }
    }

    /// <summary>
    /// Initializes printing profiles from the given folder.
    /// </summary>
    /// <param name="folder">Folder of printer profiles</param>
    private void LoadProfiles(string folder)
    {
        lock (this.syncRoot)
        {
            // Replaces the whole dictionary. Profiles added earlier are lost.
            this.profiles = EntryLoader.LoadFolder(folder);
        }
    }

    /// <summary>
    /// Gets a folder containing standard printer profiles.
    /// </summary>
    /// <returns>Folder containing standard printer profiles.</returns>
    /// <exception cref="NotSupportedException">The current platform is not supported.</exception>
    private string GetDefaultProfileFolder()
    {
        // Unix has a fixed folder. The listed non-Unix values throw, and every other platform
        // builds the path from an environment variable.
        switch (Environment.OSVersion.Platform)
        {
            case PlatformID.Unix:
                return StringTable.GetString(2013455259);
            case PlatformID.MacOSX:
                throw new NotSupportedException(StringTable.GetString(2013488969));
            case PlatformID.Other:
                throw new NotSupportedException(StringTable.GetString(2013488913));
            case (PlatformID)128:
                throw new NotSupportedException(StringTable.GetString(2013489150));
        }
        // If the variable is unset, Path.Combine receives null and throws ArgumentNullException.
        return Path.Combine(Environment.GetEnvironmentVariable(StringTable.GetString(2013489112)), StringTable.GetString(2013454766));
    }
}
