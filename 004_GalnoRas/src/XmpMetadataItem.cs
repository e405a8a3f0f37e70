/*
 * Binds one key inside an XMP value to a metadata item, so that redaction can replace that key's
 * value and notify listeners. Redact writes the item's actual value under Key into the dictionary
 * returned by ToDictionary on Value(). It then calls the registered change handlers with this
 * object and the item. Handlers are added and removed with lock-free compare-and-swap loops.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GalnoRas.Redaction.Integration;

internal sealed class XmpMetadataItem : MetadataRedactor
{
    private MetadataItemHandler changeHandler;
    private DraneZo.XmpValue value;
    private string key;

    public XmpMetadataItem(MetadataItem item, DraneZo.XmpValue rootValue, string key, DraneZo.XmpValue value) : base(item, rootValue)
    {
        Key(key);
        Value(value);
    }

    public void AddChangeHandler(MetadataItemHandler handler)
    {
        MetadataItemHandler current = changeHandler;
        MetadataItemHandler previous;
        do
        {
            previous = current;
            MetadataItemHandler combined = (MetadataItemHandler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref changeHandler, combined, previous);
        }
        while (!ReferenceEquals(current, previous));
    }

    public void RemoveChangeHandler(MetadataItemHandler handler)
    {
        MetadataItemHandler current = changeHandler;
        MetadataItemHandler previous;
        do
        {
            previous = current;
            // Removing a handler that is not registered leaves the delegate unchanged, and the
            // swap still succeeds.
            MetadataItemHandler remaining = (MetadataItemHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref changeHandler, remaining, previous);
        }
        while (!ReferenceEquals(current, previous));
    }

    public DraneZo.XmpValue Value()
    {
        return value;
    }

    public void Value(DraneZo.XmpValue value)
    {
        this.value = value;
    }

    public string Key()
    {
        return key;
    }

    public void Key(string key)
    {
        this.key = key;
    }

    public override string GetDictionaryKey()
    {
        return Item().DictionaryKey;
    }

    public override void Redact(MetadataItem item)
    {
        Dictionary<string, DraneZo.XmpValue> values = Value().ToDictionary();
        values[Key()] = new DraneZo.XmpValue(item.ActualValue);
        // Reads the handler into a local before the null check, so a concurrent removal cannot
        // null it between the check and the call.
        MetadataItemHandler handler = changeHandler;
        if (handler != null)
        {
            handler(this, item);
        }
    }
}
