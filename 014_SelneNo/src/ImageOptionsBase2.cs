/*
 * Keeps image options in a main key-value dictionary, with an extra dictionary that is consulted
 * only on lookup. GetOption reads the main dictionary first, then the extra one, and returns new
 * T() when neither has the key. SetOption writes only the main dictionary and then raises a change
 * notification.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Label]
internal abstract class ImageOptionsBase2 : ChangeNotifier
{
    private readonly Dictionary<string, object> options;
    private Dictionary<string, object> extraOptions = new Dictionary<string, object>();

    protected ImageOptionsBase2(Dictionary<string, object> options)
    {
        this.options = options;
    }

    protected ImageOptionsBase2()
    {
        options = new Dictionary<string, object>();
    }

    public int GetCount()
    {
        // options is null only when the dictionary constructor was given null, and in that case
        // this returns 0.
        if (options == null)
        {
            return 0;
        }
        return options.Count;
    }

    internal Dictionary<string, object> GetExtraOptions()
    {
        return extraOptions;
    }

    internal void SetExtraOptions(Dictionary<string, object> value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522753095));
        }
        extraOptions = value;
    }

    public virtual byte[] SerializeBytes(int version)
    {
        // Extra options are left out of the serialized bytes.
        return PrimitiveSerializer.SerializeValue(options, version);
    }

    internal virtual Dictionary<string, object> GetOptionsDictionary()
    {
        return options;
    }

    protected internal T GetOption<T>(string key) where T : new()
    {
        object value;
        if (options.ContainsKey(key))
        {
            value = options[key];
        }
        else if (GetExtraOptions().ContainsKey(key))
        {
            value = GetExtraOptions()[key];
        }
        else
        {
            return new T();
        }
        if (typeof(T) == PrimitiveSerializer.DoubleType && !(value is double))
        {
            value = PrimitiveSerializer.ToDouble(value);
        }
        return (T)value;
    }

    protected internal void SetOption(string key, object value)
    {
        if (options.ContainsKey(key))
        {
            options[key] = value;
        }
        else
        {
            options.Add(key, value);
        }
        RaiseChanged();
    }
}
