/*
 * Creates records through emitted proxy types: the proxy for each type is built on first use and
 * cached in a shared dictionary, then instantiated with the binary reader as its only constructor
 * argument.
 */
using System.IO;
using System;
using System.Collections.Generic;

internal static class RecordFactory
{
	private static readonly SyncDictionary<Type, Type> proxyTypes = new SyncDictionary<Type, Type>();

	public static IStateful Create(Type type, BinaryReader reader)
	{
		Type tagType;
		if (!proxyTypes.TryGetValue(type, out tagType))
		{
			tagType = TypeProxyFactory.EmitProxyType(type);
			proxyTypes.TryAdd(type, tagType);
		}
		return (IStateful)Activator.CreateInstance(tagType, new object[] { reader });
	}
}
