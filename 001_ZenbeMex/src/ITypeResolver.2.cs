/*
 * Reports whether a type can be mapped or created, and returns the resolved and created types.
 */
using System;

internal interface ITypeResolver
{
    bool CanMap(Type type);

    bool CanCreate(Type type);

    Type GetResolvedType();

    Type GetCreatedType();
}
