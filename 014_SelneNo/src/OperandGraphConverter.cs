/*
 * Takes and later restores a snapshot of the containers one level deep in a PostScript interpreter
 * state. Convert walks the operand stack, then every dictionary on the dictionary stack except the
 * system one. For each value that is an ArrayValue or PropertyDictionary, it stores a copy in a
 * ReferenceMap, keyed by that object. ConvertInto walks the same places and puts each known
 * object's saved contents back; containers missing from the map are deleted from the dictionary
 * that holds them. The stacked dictionaries themselves are not saved, and Capture does not descend
 * into a value's own elements.
 */
using System;

#nullable disable

internal static class OperandGraphConverter
{
    /// <summary>
    /// Operands are captured before dictionary values. An object found in both places is stored
    /// again under the same key, replacing the earlier copy.
    /// </summary>
    public static ReferenceMap Convert(PostScriptContext context)
    {
        if (context == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312944631));
        }

        ReferenceMap map = new ReferenceMap();
        CaptureOperands(context, map);
        CaptureDictionaries(context, map);
        return map;
    }

    /// <summary>
    /// Values are matched against the map's keys, so only objects seen during capture can have
    /// their contents put back.
    /// </summary>
    public static void ConvertInto(PostScriptContext context, ReferenceMap map)
    {
        if (context == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312944522));
        }

        if (map == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312944513));
        }

        RestoreOperands(context, map);
        RestoreDictionaries(context, map);
    }

    private static void CaptureOperands(PostScriptContext context, ReferenceMap map)
    {
        foreach (object operand in context.Operands)
        {
            Capture(operand, map);
        }
    }

    private static void CaptureDictionaries(PostScriptContext context, ReferenceMap map)
    {
        OperandGraphConverter.ConvertContext c = new OperandGraphConverter.ConvertContext();
        c.map = map;
        ForEachDictionaryEntry(context, new DoubleWriter<PropertyDictionary, object, object>(c.ConvertValue));
    }

    private static void RestoreOperands(PostScriptContext context, ReferenceMap map)
    {
        foreach (object operand in context.Operands)
        {
            Restore(operand, map);
        }
    }

    private static void RestoreDictionaries(PostScriptContext context, ReferenceMap map)
    {
        OperandGraphConverter.PruneContext c = new OperandGraphConverter.PruneContext();
        c.map = map;
        ForEachDictionaryEntry(context, new DoubleWriter<PropertyDictionary, object, object>(c.PruneValue));
    }

    private static void Capture(object value, ReferenceMap map)
    {
        if (value is ArrayValue)
        {
            CaptureArray((ArrayValue)value, map);
        }
        else if (value is PropertyDictionary)
        {
            CaptureDictionary((PropertyDictionary)value, map);
        }
    }

    private static void CaptureArray(ArrayValue array, ReferenceMap map)
    {
        map.Arrays[array] = array.SubArray.Duplicate();
    }

    private static void CaptureDictionary(PropertyDictionary dictionary, ReferenceMap map)
    {
        map.Dictionaries[dictionary] = dictionary.CloneNode() as PropertyDictionary;
    }

    /// <summary>
    /// Operand restore discards the remove flag, so containers pushed after the snapshot stay on
    /// the stack untouched.
    /// </summary>
    private static void Restore(object value, ReferenceMap map)
    {
        bool remove;
        Restore(value, map, out remove);
    }

    /// <summary>
    /// The remove flag is set only for a container missing from the map; plain values such as
    /// numbers leave it false.
    /// </summary>
    private static void Restore(object value, ReferenceMap map, out bool remove)
    {
        remove = false;
        if (value is ArrayValue)
        {
            RestoreArray((ArrayValue)value, map, out remove);
            return;
        }

        if (value is PropertyDictionary)
        {
            RestoreDictionary((PropertyDictionary)value, map, out remove);
        }
    }

    /// <summary>
    /// Used for dictionary values: a container created after the snapshot is dropped by deleting
    /// its key from the owning dictionary.
    /// </summary>
    private static void RestoreEntry(ReferenceMap map, PropertyDictionary dictionary, object key, object value)
    {
        bool remove;
        Restore(value, map, out remove);
        if (remove)
        {
            dictionary.Remove(key);
        }
    }

    /// <summary>
    /// Swaps in the saved slice instead of copying elements, so every holder of this ArrayValue
    /// reference sees the restored contents.
    /// </summary>
    private static void RestoreArray(ArrayValue array, ReferenceMap map, out bool remove)
    {
        if (map.Arrays.TryGetValue(array, out ArraySlice2<object> saved))
        {
            remove = false;
            array.SubArray = saved;
        }
        else
        {
            remove = true;
        }
    }

    /// <summary>
    /// Clearing first removes entries added after the snapshot before the saved clone's entries are
    /// copied back in.
    /// </summary>
    private static void RestoreDictionary(PropertyDictionary dictionary, ReferenceMap map, out bool remove)
    {
        if (map.Dictionaries.TryGetValue(dictionary, out PropertyDictionary saved))
        {
            remove = false;
            dictionary.Clear();
            saved.CopyEntriesTo(dictionary);
        }
        else
        {
            remove = true;
        }
    }

    /// <summary>
    /// The system dictionary is skipped by reference, so its entries are neither captured nor
    /// pruned.
    /// </summary>
    private static void ForEachDictionaryEntry(PostScriptContext context, DoubleWriter<PropertyDictionary, object, object> callback)
    {
        OperandGraphConverter.CallbackHolder c = new OperandGraphConverter.CallbackHolder();
        c.callback = callback;
        ScopeStack dicts = context.Dictionaries;
        foreach (PropertyDictionary item in dicts)
        {
            OperandGraphConverter.EntryClosure d = new OperandGraphConverter.EntryClosure();
            d.holder = c;
            d.entry = item;
            if (ReferenceEquals(d.entry, dicts.System))
            {
                continue;
            }

            d.entry.ForEachEntry(new DualHandler<object, object>(d.InvokeCallback));
        }
    }

    /// <summary>
    /// Binds a ReferenceMap to the three-argument callback for capture; the dictionary and key are
    /// ignored there.
    /// </summary>
    private sealed class ConvertContext
    {
        public ReferenceMap map;

        internal void ConvertValue(PropertyDictionary dictionary, object key, object value)
        {
            OperandGraphConverter.Capture(value, this.map);
        }
    }

    /// <summary>
    /// Restore counterpart, which does need the dictionary and key so it can delete an unknown
    /// container.
    /// </summary>
    private sealed class PruneContext
    {
        public ReferenceMap map;

        internal void PruneValue(PropertyDictionary dictionary, object key, object value)
        {
            OperandGraphConverter.RestoreEntry(this.map, dictionary, key, value);
        }
    }

    /// <summary>
    /// Pairs one dictionary with the shared callback. This turns ForEachEntry's key/value call into
    /// a call that also names the dictionary.
    /// </summary>
    private sealed class EntryClosure
    {
        public PropertyDictionary entry;

        public OperandGraphConverter.CallbackHolder holder;

        internal void InvokeCallback(object key, object value)
        {
            this.holder.callback(this.entry, key, value);
        }
    }

    private sealed class CallbackHolder
    {
        public DoubleWriter<PropertyDictionary, object, object> callback;
    }
}
