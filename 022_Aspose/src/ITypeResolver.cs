/*
 * Resolves a runtime Type into its TypeMetadata.
 */
using System;

internal interface ITypeResolver {
    TypeMetadata Resolve(Type type);
}
