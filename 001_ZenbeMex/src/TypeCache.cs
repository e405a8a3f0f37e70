/*
 * Holds a shared static reference to the DateTime type.
 */
using System;

internal static class TypeCache
{
    internal static readonly Type DateTimeType = typeof(DateTime);
}
