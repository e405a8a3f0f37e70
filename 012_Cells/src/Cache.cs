/*
 * Field-only record of a creation time, a byte array, an int size and a string key.
 */
using System;

internal sealed class Cache
{
    internal DateTime Created;

    internal byte[] Data;

    internal int Size;

    internal string Key;
}
