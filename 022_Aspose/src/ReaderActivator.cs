/*
 * Creates readers by building a proxy type once per requested type and caching it. Each proxy is
 * instantiated with the BinaryReader as its only constructor argument.
 */
using System;
using System.IO;

internal static class ReaderActivator
{
	private static readonly LockedDictionary<Type, Type> ProxyTypes = new LockedDictionary<Type, Type>();

	public static ISchemaRegistry CreateReader(Type type, BinaryReader reader)
	{
		Type proxyType;
		if (!ProxyTypes.TryGetValue(type, out proxyType))
		{
			proxyType = DynamicProxyFactory.CreateProxyType(type);
			ProxyTypes.TryAdd(type, proxyType);
		}
		return (ISchemaRegistry)Activator.CreateInstance(proxyType, new object[] { reader });
	}
}
