/*
 * Collects serialization surrogates as (Type, surrogate) pairs in insertion order, next to one
 * selector helper. The constructor leaves the selector null, and CreateDefault fills it with a new
 * SerializationHelper. AddSurrogate keys each pair by typeof(T), rejects a null surrogate and
 * allows duplicate types. GetSurrogates hands out the live list, so callers' edits change this
 * object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

internal sealed class SerializationSurrogates
{
    private readonly IList<KeyValuePair<Type, ISerializationSurrogate>> surrogates;

    private ISerializationHelper selector;

    public SerializationSurrogates()
    {
        surrogates = new List<KeyValuePair<Type, ISerializationSurrogate>>();
    }

    public static SerializationSurrogates CreateDefault()
    {
        SerializationSurrogates result = new SerializationSurrogates();
        result.SetSelector(new SerializationHelper());
        return result;
    }

    public ISerializationHelper GetSelector()
    {
        return selector;
    }

    public void SetSelector(ISerializationHelper value)
    {
        selector = value;
    }

    public IList<KeyValuePair<Type, ISerializationSurrogate>> GetSurrogates()
    {
        return surrogates;
    }

    public void AddSurrogate<T>(ISerializationSurrogate surrogate)
    {
        if (surrogate == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923757793), ResourceStrings2.GetString(-923757340));
        }

        GetSurrogates().Add(new KeyValuePair<Type, ISerializationSurrogate>(typeof(T), surrogate));
    }
}
