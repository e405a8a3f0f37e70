/*
 * Maps types to implementation types and creates instances on demand. Map refuses a second entry
 * for a type, while Register overwrites. Resolve prefers a mapped implementation and otherwise
 * falls back to the requested type itself.
 */
using System;
using System.Collections.Generic;

internal sealed class TypeRegistry2 : ITypeMapper
{
    private readonly Dictionary<Type, Type> mappings;

    public TypeRegistry2()
    {
        mappings = new Dictionary<Type, Type>();
    }

    public int CountRegistrations() =>
        mappings.Count;

    public void Map(Type type, Type implementation)
    {
        if (mappings.ContainsKey(type)) throw new ArgumentException("Instance already exists: " + type.Name, nameof(type));
        mappings.Add(type, implementation);
    }

    public void Register(Type type, Type implementation) =>
        mappings[type] = implementation;

    public bool IsMapped(Type type) =>
        mappings.ContainsKey(type);

    public object Resolve(Type type)
    {
        // A mapped type is always built through its implementation's parameterless construction.
        if (mappings.TryGetValue(type, out Type implementation)) return Activator.CreateInstance(implementation);
        var constructors = type.GetConstructors();
        // Only the first public constructor returned is checked, so an unmapped type is created
        // only when that one takes no parameters.
        if (constructors.Length > 0 && constructors[0].GetParameters().Length == 0)
            return Activator.CreateInstance(type);
        // Reached for unmapped types without a usable first constructor, including types with no
        // public constructors.
        throw new ArgumentException("Instance not found: " + type.Name, nameof(type));
    }
}
