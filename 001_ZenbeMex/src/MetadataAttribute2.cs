/*
 * Attribute that takes an ArgType argument, discards it, and stores nothing.
 */
using System;

sealed class MetadataAttribute2 : Attribute
{
    public MetadataAttribute2(ArgType _)
    {
    }
}
