/*
 * Creates an IElementCollection for an element type. The proxy type is built once and cached per
 * element type, then instantiated with the given BinaryReader as its only constructor argument.
 */
using System;
using System.IO;

internal static class ReaderFactory3
{
    private static readonly SyncDictionary<Type, Type> implementationTypes = new SyncDictionary<Type, Type>();

    public static IElementCollection CreateReader(Type elementType, BinaryReader reader)
    {
        Type implType;
        if (!implementationTypes.TryGetValue(elementType, out implType))
        {
            implType = PropertyProxyEmitter.CreateProxyType(elementType);
            implementationTypes.TryAdd(elementType, implType);
        }

        return (IElementCollection)Activator.CreateInstance(implType, new object[] { reader });
    }
}
