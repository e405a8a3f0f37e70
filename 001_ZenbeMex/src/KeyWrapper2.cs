/*
 * Pairs a required key with optional parameters and emits them as a sequence handle. Instances are
 * built directly or from a one- or two-item list, which FromObject and the Create factories
 * produce from arbitrary objects or a source.
 */
using System;

internal sealed class KeyWrapper2 : DocumentHandleBase
{
    private readonly SourceAdapter key;
    private readonly KeyParameters parameters;

    private KeyWrapper2(ValueList2 values)
    {
        // The list must hold the key and at most one parameters item; any other count throws, with
        // the count appended to the message.
        int count = values.Count;
        if (count < 1 || count > 2)
        {
            throw new ArgumentException(StringTable.GetString(1246002690) + count.ToString(), StringTable.GetString(1245986837));
        }
        key = SourceAdapter.FromObject((object)values[0]);
        if (count > 1)
        {
            parameters = KeyParameters.FromObject((object)values[1]);
        }
    }

    public KeyWrapper2(SourceAdapter key)
        : this(key, (KeyParameters)null)
    {
    }

    public KeyWrapper2(SourceAdapter key, KeyParameters parameters)
    {
        // The key is mandatory, while parameters may be null.
        this.key = key ?? throw new ArgumentNullException(StringTable.GetString(1245986818));
        this.parameters = parameters;
    }

    public static KeyWrapper2 FromObject(object obj)
    {
        // A null input gives null rather than throwing, and an existing instance is returned as
        // is.
        if (obj == null)
        {
            return null;
        }
        KeyWrapper2 wrapper = obj as KeyWrapper2;
        if (wrapper != null)
        {
            return wrapper;
        }
        return new KeyWrapper2(ValueList2.GetInstance(obj));
    }

    public static KeyWrapper2 Create(ValueSource2 source, bool explicitTag)
    {
        return new KeyWrapper2(ValueList2.GetInstance(source, explicitTag));
    }

    public static KeyWrapper2 CreateSigned(ValueSource2 source, bool explicitTag)
    {
        return new KeyWrapper2(ValueList2.GetSignedInstance(source, explicitTag));
    }

    public SourceAdapter GetKey()
    {
        return key;
    }

    public KeyParameters GetKeyParameters()
    {
        return parameters;
    }

    public override Asn1Object GetDataHandle()
    {
        // The key is always added; the parameters go through AddOptional, so the sequence can hold
        // one or two items.
        ItemList items = new ItemList(2);
        items.Add((DocumentHandleBase)key);
        items.AddOptional((DocumentHandleBase)parameters);
        return new ItemList2(items);
    }
}
