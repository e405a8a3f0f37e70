/*
 * Holds one static cache of objects keyed by their Type.
 */
using System;

internal static class TypeInstanceCache
{
    private static readonly ObjectCache<Type, object> instances = new ObjectCache<Type, object>();
}
