/*
 * Serializer tied to one Type, holding a list of entries that pair a reflected property with a
 * read-only flag; the list starts empty.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal sealed class TypeSerializer : ISerializer
{
    private readonly Type type;
    private readonly List<PropertyEntry> entries;

    public TypeSerializer(Type type)
    {
        this.type = type;
        this.entries = new List<PropertyEntry>();
    }

    private sealed class PropertyEntry
    {
        private PropertyInfo property;
        private bool isReadOnly;
    }
}
