/*
 * Builds configuration entries by pairing a target name with a template that the current settings
 * store resolves from a source name. Each BuildEntries call creates a new list of fixed source and
 * target pairs, all with the option flag false. Every pair goes through the same null checks and
 * store lookup as CreateEntry. The store starts as a DefaultSettingsStore and can be swapped with
 * SetProvider. Lookups read it at call time, so a swap affects only entries built afterwards.
 */
using System;
using System.Collections.Generic;

internal sealed class SettingsEntryProvider : EntryProviderBase
{
    /// <summary>
    /// Not readonly: SetProvider replaces it, and CreateEntry reads it through Provider() on every
    /// call instead of caching templates.
    /// </summary>
    SettingsStore store = new DefaultSettingsStore();

    public SettingsEntryProvider()
    {
    }

    public ConfigEntry CreateEntry(string sourceName, string targetName, bool option)
    {
        // The source is checked before the target, so with both null the exception comes from the
        // source check.
        if (sourceName == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1247251973));
        }
        if (targetName == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1247251954));
        }

        // Looked up on every call, so a source name that repeats is resolved again for each
        // target.
        EntryTemplate template = Provider().efrh(sourceName);
        // The option flag goes into the entry unchanged.
        return new ConfigEntry(targetName, template, option);
    }

    internal ConfigEntry CreateDefaultEntry(string sourceName, string targetName)
    {
        // Used by BuildEntries for every entry, always with the option false.
        return CreateEntry(sourceName, targetName, false);
    }

    /// <summary>
    /// Returns a new list on each call, so callers may change it without affecting later calls.
    /// </summary>
    public IList<ConfigEntry> BuildEntries()
    {
        // Builds 36 entries in this order. Several source names repeat with different targets, so
        // one source can feed more than one entry.
        return new List<ConfigEntry>(34)
        {
            CreateDefaultEntry(StringTable.cgza(1247251951), StringTable.cgza(1247251932)),
            CreateDefaultEntry(StringTable.cgza(1247251913), StringTable.cgza(1247251903)),
            CreateDefaultEntry(StringTable.cgza(1247251892), StringTable.cgza(1247251865)),
            CreateDefaultEntry(StringTable.cgza(1247251862), StringTable.cgza(1247251835)),
            CreateDefaultEntry(StringTable.cgza(1247251824), StringTable.cgza(1247251813)),
            CreateDefaultEntry(StringTable.cgza(1247251795), StringTable.cgza(1247251777)),
            CreateDefaultEntry(StringTable.cgza(1247251775), StringTable.cgza(1247251757)),
            CreateDefaultEntry(StringTable.cgza(1247251739), StringTable.cgza(1247037710)),
            CreateDefaultEntry(StringTable.cgza(1247251735), StringTable.cgza(1247024209)),
            CreateDefaultEntry(StringTable.cgza(1247251735), StringTable.cgza(1247024145)),
            CreateDefaultEntry(StringTable.cgza(1247251715), StringTable.cgza(1247024161)),
            CreateDefaultEntry(StringTable.cgza(1247251711), StringTable.cgza(1247251692)),
            CreateDefaultEntry(StringTable.cgza(1247251675), StringTable.cgza(1247251656)),
            CreateDefaultEntry(StringTable.cgza(1247251654), StringTable.cgza(1247251627)),
            CreateDefaultEntry(StringTable.cgza(1247251617), StringTable.cgza(1247251606)),
            CreateDefaultEntry(StringTable.cgza(1247251596), StringTable.cgza(1247251569)),
            CreateDefaultEntry(StringTable.cgza(1247251567), StringTable.cgza(1247251548)),
            CreateDefaultEntry(StringTable.cgza(1247251530), StringTable.cgza(1247251519)),
            CreateDefaultEntry(StringTable.cgza(1247251675), StringTable.cgza(1247251509)),
            CreateDefaultEntry(StringTable.cgza(1247251711), StringTable.cgza(1247251500)),
            CreateDefaultEntry(StringTable.cgza(1247251482), StringTable.cgza(1247251471)),
            CreateDefaultEntry(StringTable.cgza(1247251461), StringTable.cgza(1247249386)),
            CreateDefaultEntry(StringTable.cgza(1247249376), StringTable.cgza(1247249365)),
            CreateDefaultEntry(StringTable.cgza(1247249347), StringTable.cgza(1247249328)),
            CreateDefaultEntry(StringTable.cgza(1247249326), StringTable.cgza(1247249299)),
            CreateDefaultEntry(StringTable.cgza(1247249289), StringTable.cgza(1247249277)),
            CreateDefaultEntry(StringTable.cgza(1247249258), StringTable.cgza(1247249246)),
            CreateDefaultEntry(StringTable.cgza(1247249227), StringTable.cgza(1247249215)),
            CreateDefaultEntry(StringTable.cgza(1247249204), StringTable.cgza(1247249190)),
            CreateDefaultEntry(StringTable.cgza(1247249181), StringTable.cgza(1247086726)),
            CreateDefaultEntry(StringTable.cgza(1247249167), StringTable.cgza(1247249139)),
            CreateDefaultEntry(StringTable.cgza(1247249128), StringTable.cgza(1247249116)),
            CreateDefaultEntry(StringTable.cgza(1247249097), StringTable.cgza(1247249085)),
            CreateDefaultEntry(StringTable.cgza(1247249066), StringTable.cgza(1247249054)),
            CreateDefaultEntry(StringTable.cgza(1247249035), StringTable.cgza(1247249022)),
            CreateDefaultEntry(StringTable.cgza(1247249002), StringTable.cgza(1247248989))
        };
    }

    internal SettingsStore Provider() { return store; }
    /// <summary>
    /// Passing null makes the next CreateEntry throw NullReferenceException at the efrh call.
    /// </summary>
    internal void SetProvider(SettingsStore value) { store = value; }
}
