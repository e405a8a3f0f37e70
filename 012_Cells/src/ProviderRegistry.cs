/*
 * Static registry that links names, ObjectIdentifier ids and handlers through three dictionaries,
 * which Register fills together. A name leads to an id, and an id leads to both its name and its
 * handler. The static constructor registers one default entry, and lookups return null for unknown
 * names or ids.
 */
using System.Collections;

internal sealed class ProviderRegistry
{
	internal sealed class DefaultHandler : ml
	{
		internal static readonly ml Instance = new DefaultHandler();
	}

	private static readonly IDictionary idsByName = StreamUtil.CreateDictionary();

	private static readonly IDictionary handlersById = StreamUtil.CreateDictionary();

	private static readonly IDictionary namesById = StreamUtil.CreateDictionary();

	static ProviderRegistry()
	{
		Register(StringPool.Lookup(-188219619), ResourceHolder.DefaultSource, DefaultHandler.Instance);
	}

	private static void Register(string name, ObjectIdentifier id, ml handler)
	{
		// Names are keyed through StreamUtil.ayle, and LookupHandler applies the same call, so
		// both sides must keep using it; IDictionary.Add rejects a duplicate key.
		idsByName.Add(StreamUtil.ayle(name), id);
		namesById.Add(id, name);
		handlersById.Add(id, handler);
	}

	public static KeyDescriptor FindProvider(string name)
	{
		ObjectIdentifier id = LookupHandler(name);
		if (id != null)
		{
			return GetFactory(id);
		}
		return null;
	}

	public static KeyDescriptor GetFactory(ObjectIdentifier id)
	{
		ml handler = (ml)handlersById[id];
		if (handler != null)
		{
			return handler.mwi();
		}
		return null;
	}

	public static ObjectIdentifier LookupHandler(string name)
	{
		return (ObjectIdentifier)idsByName[StreamUtil.ayle(name)];
	}

	public static string GetName(ObjectIdentifier id)
	{
		return (string)namesById[id];
	}

	public static IEnumerable GetProviders()
	{
		return new EnumerableWrapper2(namesById.Values);
	}
}
