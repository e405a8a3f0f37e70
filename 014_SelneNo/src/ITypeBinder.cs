/*
 * Resolves a Type from an assembly name and a type name, and splits a Type back into those two
 * names through out parameters, the pair of steps that serializers use to round-trip type
 * identity.
 */
using System;

internal interface ITypeBinder
{
    Type BindToType(string assemblyName, string typeName);
    void SplitName(Type serializedType, out string assemblyName, out string typeName);
}
