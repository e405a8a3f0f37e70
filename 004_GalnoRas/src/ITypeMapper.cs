/*
 * Maps and registers source-to-target types, checks whether a type is mapped, and resolves a type
 * to an object.
 */
using System;

internal interface ITypeMapper
{
    void Map(Type source, Type target);

    void Register(Type source, Type target);

    bool IsMapped(Type type);

    object Resolve(Type type);
}
