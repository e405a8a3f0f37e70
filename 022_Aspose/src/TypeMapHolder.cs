/*
 * Static holder for one shared ObjectCache that maps types to types.
 */
using System;

#pragma warning disable 108

internal static class TypeMapHolder
{
    private static readonly ObjectCache<Type, Type> typeMap = new ObjectCache<Type, Type>();
}

#pragma warning restore 108
