/*
 * Keeps an ordered list of type-to-surrogate pairs together with one serialization host. Create is
 * the ready-made entry point that installs a BinaryObjectSerializer; the plain constructor leaves
 * the host null until SetSelector is called.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

internal sealed class SurrogateRegistry
{
    private readonly IList<KeyValuePair<Type, ISerializationSurrogate>> surrogates;
    private ISerializationHost selector;

    public SurrogateRegistry()
    {
        surrogates = new List<KeyValuePair<Type, ISerializationSurrogate>>();
    }

    public static SurrogateRegistry Create()
    {
        SurrogateRegistry registry = new SurrogateRegistry();
        registry.SetSelector(new BinaryObjectSerializer());
        return registry;
    }

    public ISerializationHost GetSelector()
    {
        return selector;
    }

    public void SetSelector(ISerializationHost value)
    {
        selector = value;
    }

    /// <summary>
    /// Returns the live list, not a copy, so changes made by callers show up in the registry.
    /// </summary>
    public IList<KeyValuePair<Type, ISerializationSurrogate>> GetSurrogates()
    {
        return surrogates;
    }

    /// <summary>
    /// Appends a pair keyed by typeof(T) without checking for an existing entry, so the same type
    /// can be registered more than once, in insertion order.
    /// </summary>
    public void AddSurrogate<T>(ISerializationSurrogate surrogate)
    {
        if (surrogate == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312925287), StringDecoder.DecodeString(312925306));
        GetSurrogates().Add(new KeyValuePair<Type, ISerializationSurrogate>(typeof(T), surrogate));
    }
}
