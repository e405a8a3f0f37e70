/*
 * Builds a load exception whose message gains location text from the given record.
 */
using System;

internal partial class CadLoadException : Exception
{
    internal static CadLoadException Create(IVersionedRecord method, string defaultMessage, string message)
    {
        message = PathSegment.AppendLocation(method, defaultMessage, message);
        return new CadLoadException(message);
    }
}
