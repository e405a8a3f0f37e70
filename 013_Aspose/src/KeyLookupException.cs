/*
 * An exception whose message puts the context's ToString() and the key into a format string from
 * the string table. Both constructors build the message the same way, and the second also keeps an
 * inner exception.
 */
using System;

internal sealed class KeyLookupException : ExceptionBase
{
    public KeyLookupException(ContextInfo context, string key) : base(KeyLookupException.FormatMessage(context, key))
    {
    }

    public KeyLookupException(ContextInfo context, string key, Exception innerException) : base(KeyLookupException.FormatMessage(context, key), innerException)
    {
    }

    private static string FormatMessage(ContextInfo context, string key)
    {
        // A null context throws NullReferenceException here, before the base constructor runs.
        return string.Format(StringTable.d(2013333972), (object) context.ToString(), (object) key);
    }
}
