/*
 * Exposes a SortedDictionary of TableEntry values keyed by string, so enumeration follows key
 * order, together with a ResourceHeader root.
 */
using System.Collections.Generic;

internal interface IResourceMap
{
    SortedDictionary<string, TrueTypeFontWriter.TableEntry> GetEntries();
    ResourceHeader GetRoot();
}
