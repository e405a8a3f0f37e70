/*
 * Resolves a type from an assembly name and a type name, and splits a type back into those two
 * names.
 */
using System;

internal interface ITypeBinder {
    Type BindToType(String assemblyName, String typeName);
    void SplitTypeName(Type type, out String assemblyName, out String typeName);
}
