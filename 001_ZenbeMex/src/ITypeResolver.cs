/*
 * Resolves delegate factories for a type within a serialization context.
 */
using System;

internal interface ITypeResolver
{
    DelegateFactories ResolveType(Type type, SerializationContext context);
}
