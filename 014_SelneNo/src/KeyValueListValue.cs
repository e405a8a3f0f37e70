/*
 * Wraps a style value and, unless it is plain, reads it as a flat list of alternating keys and
 * values into immutable name-value pairs. Plain means the base IsNumeric check returned false, and
 * plain values keep an empty pair list.
 */
using System;
using System.Collections.Generic;

internal sealed class KeyValueListValue : StyleValueBase
{
    private readonly bool isPlain;
    private readonly System.Collections.Generic.IList<KeyValueListValue.NameValuePair> pairs;
    private KeyValueListValue(ValueCodeBase value) : base(value)
    {
        pairs = new System.Collections.Generic.List<KeyValueListValue.NameValuePair>();
        isPlain = !IsNumeric();
        if (!isPlain)
        {
            // Non-plain values must be ValueList objects with TypedRecord items, or the casts
            // throw InvalidCastException.
            ValueList list = (ValueList)(Object)value;
            // Items are taken two at a time, so items a, 1, b, 2 give pairs (a, 1) and (b, 2).
            for (int index = 0; index < list.GetCount(); index += 2)
            {
                string key = ((TypedRecord)(Object)list[index]).GetStringValue();
                string itemValue = ((TypedRecord)(Object)list[index + 1]).GetStringValue();
                pairs.Add(KeyValueListValue.NameValuePair.Create(key, itemValue));
            }
        }
    }
    internal static KeyValueListValue Create(ValueCodeBase value)
    {
        return new KeyValueListValue(value);
    }
    /// <summary>
    /// The same list instance is returned, not a copy.
    /// </summary>
    public System.Collections.Generic.IList<KeyValueListValue.NameValuePair> GetPairs()
    {
        return pairs;
    }
    public bool IsPlain()
    {
        return isPlain;
    }
    public sealed class NameValuePair
    {
        private readonly string value;
        private readonly string key;
        private NameValuePair(string key, string value)
        {
            this.key = key;
            this.value = value;
        }
        internal static KeyValueListValue.NameValuePair Create(string key, string value)
        {
            return new KeyValueListValue.NameValuePair(key, value);
        }
        public string GetKey()
        {
            return key;
        }
        public string GetValue()
        {
            return value;
        }
    }
}
