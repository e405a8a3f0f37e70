/*
 * Snapshots and later restores lists and property dictionaries reachable from a load context, both
 * in its cache and as entry values of its non-root scopes. BuildReferenceTable stores, in a
 * ColorTypeMarker, a clone of each ObjectArrayList's items and each PropertyDictionary's AsSelf()
 * result; RestoreReferences writes those back into the same objects. Scope entries whose list or
 * dictionary has no snapshot are removed on restore. Both passes handle the cache first, then the
 * scopes.
 */
using System;

internal static class ObjectGraphRestorer
{
    /// <summary>
    /// Throws ArgumentNullException for a null context; the table keeps list snapshots in dqqv and
    /// dictionary snapshots in dqqw, keyed by the live objects.
    /// </summary>
    public static ColorTypeMarker BuildReferenceTable(LoadContext2 context)
    {
        if (context == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522693193));
        }
        ColorTypeMarker table = new ColorTypeMarker();
        CaptureCachedObjects(context, table);
        CaptureScopeEntries(context, table);
        return table;
    }

    /// <summary>
    /// Restores cached objects first, then scope entries, in the same order the capture used.
    /// </summary>
    public static void RestoreReferences(LoadContext2 context, ColorTypeMarker table)
    {
        if (context == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522693170));
        }
        if (table == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522693159));
        }
        RestoreCachedObjects(context, table);
        RestoreScopeEntries(context, table);
    }

    private static void CaptureCachedObjects(LoadContext2 context, ColorTypeMarker table)
    {
        foreach (object item in context.GetCache())
        {
            CaptureObject(item, table);
        }
    }

    private static void CaptureScopeEntries(LoadContext2 context, ColorTypeMarker table)
    {
        VisitScopes(context, (dictionary, key, value) => CaptureObject(value, table));
    }

    private static void RestoreCachedObjects(LoadContext2 context, ColorTypeMarker table)
    {
        foreach (object item in context.GetCache())
        {
            RestoreObject(item, table);
        }
    }

    private static void RestoreScopeEntries(LoadContext2 context, ColorTypeMarker table)
    {
        VisitScopes(context, (dictionary, key, value) => RestoreEntry(table, dictionary, key, value));
    }

    /// <summary>
    /// Only ObjectArrayList and PropertyDictionary values are captured; other values are ignored
    /// here and count as not missing on restore.
    /// </summary>
    private static void CaptureObject(object item, ColorTypeMarker table)
    {
        if (item is ObjectArrayList)
        {
            CaptureList(item as ObjectArrayList, table);
        }
        else if (item is PropertyDictionary)
        {
            CaptureDictionary(item as PropertyDictionary, table);
        }
    }

    private static void CaptureList(ObjectArrayList list, ColorTypeMarker table)
    {
        // Stores the Clone() of the list's items, which RestoreList later hands back to SetItems.
        table.dqqv[list] = list.GetItems().Clone();
    }

    private static void CaptureDictionary(PropertyDictionary dictionary, ColorTypeMarker table)
    {
        table.dqqw[dictionary] = dictionary.AsSelf() as PropertyDictionary;
    }

    private static void RestoreObject(object item, ColorTypeMarker table)
    {
        // The missing flag is discarded, so a cached object without a snapshot is simply left as
        // it is.
        bool missing;
        RestoreObject(item, table, out missing);
    }

    private static void RestoreObject(object item, ColorTypeMarker table, out bool missing)
    {
        missing = false;
        if (item is ObjectArrayList)
        {
            RestoreList(item as ObjectArrayList, table, out missing);
        }
        else if (item is PropertyDictionary)
        {
            RestoreDictionary(item as PropertyDictionary, table, out missing);
        }
    }

    private static void RestoreEntry(ColorTypeMarker table, PropertyDictionary dictionary, object key, object value)
    {
        bool missing;
        RestoreObject(value, table, out missing);
        // A scope entry holding a list or dictionary with no snapshot, for example one that was in
        // neither the cache nor a scope at capture time, is removed; entries of other types stay.
        if (missing)
        {
            dictionary.Remove(key);
        }
    }

    private static void RestoreList(ObjectArrayList list, ColorTypeMarker table, out bool missing)
    {
        ArrayView<object> items;
        if (table.dqqv.TryGetValue(list, out items))
        {
            missing = false;
            list.SetItems(items);
        }
        else
        {
            missing = true;
        }
    }

    private static void RestoreDictionary(PropertyDictionary dictionary, ColorTypeMarker table, out bool missing)
    {
        PropertyDictionary snapshot;
        if (table.dqqw.TryGetValue(dictionary, out snapshot))
        {
            missing = false;
            // Clearing first leaves the dictionary holding only what CopyInto writes from the
            // snapshot.
            dictionary.Clear();
            snapshot.CopyInto(dictionary);
        }
        else
        {
            missing = true;
        }
    }

    private static void VisitScopes(LoadContext2 context, Callback<PropertyDictionary, object, object> callback)
    {
        ScopeStack scopes = context.GetEventSink();
        foreach (PropertyDictionary scope in scopes)
        {
            // The root scope is skipped in both capture and restore, so the scope passes never
            // visit its entries.
            if (scope != scopes.GetRootScope())
            {
                scope.ForEachEntry((key, value) => callback(scope, key, value));
            }
        }
    }
}
