/*
 * Carries an equality comparer and a StreamingContext for serialization. A new instance starts
 * from ExportState.Context and has no comparer set. Create and CreateDefault both simply return a
 * new instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

internal sealed class SerializerSettings
{
    internal IEqualityComparer Comparer;
    internal StreamingContext Context;

    public SerializerSettings()
    {
        Context = ExportState.Context;
    }

    public IEqualityComparer GetComparer()
    {
        return Comparer;
    }

    public void SetComparer(IEqualityComparer comparer)
    {
        Comparer = comparer;
    }

    public StreamingContext GetContext()
    {
        return Context;
    }

    public void SetContext(StreamingContext context)
    {
        Context = context;
    }

    public static SerializerSettings Create()
    {
        return new SerializerSettings();
    }

    public static SerializerSettings CreateDefault()
    {
        return Create();
    }

    internal static ConverterBase2 FindHandler(IList<ConverterBase2> handlers, Type type)
    {
        // Linear search that returns the first handler whose Accepts is true for the type, so list
        // order sets priority. It returns null when the list is null or when no handler accepts
        // the type.
        if (handlers != null)
        {
            for (int i = 0; i < handlers.Count; i++)
            {
                ConverterBase2 handler = handlers[i];
                if (handler.Accepts(type))
                    return handler;
            }
        }

        return null;
    }
}
