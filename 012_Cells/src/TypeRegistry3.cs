/*
 * Keeps a static registry that links names, ObjectIdentifier keys and ml handlers, filled with two
 * entries the first time the type is used. Name lookups pass the name through StreamUtil.ayle
 * before using it as a key. FindHandlerByName chains LookupKey into ResolveByKey, which asks the
 * handler's mwi for a KeyDescriptor.
 */
using System.Collections;

internal sealed class TypeRegistry3
{
	private static readonly IDictionary keysByName;

	private static readonly IDictionary handlersByKey;

	private static readonly IDictionary namesByKey;

	internal sealed class AlternateHandler : ml
	{
		internal static readonly ml Instance = new AlternateHandler();
	}

	internal sealed class PrimaryHandler : ml
	{
		internal static readonly ml Instance = new PrimaryHandler();
	}

	static TypeRegistry3()
	{
		// The dictionaries are created before the Register calls below because Register writes
		// into all three.
		keysByName = StreamUtil.CreateDictionary();
		handlersByKey = StreamUtil.CreateDictionary();
		namesByKey = StreamUtil.CreateDictionary();
		Register(StringPool.Lookup(-188337528), FontSpacings.bxut, PrimaryHandler.Instance);
		Register(StringPool.Lookup(-188337509), FontSpacings.bxup, AlternateHandler.Instance);
	}

	/// <summary>
	/// Builds a point from encoded bytes, passes its buro() result to BigMath.kve and returns the
	/// original point.
	/// </summary>
	private static iyt CreatePoint(FieldContext curve, string encoded)
	{
		iyt point = new iyt(curve, ByteEncoder2.akki(encoded));
		IPoint normalized = point.buro();
		BigMath.kve(normalized);
		return point;
	}

	private static FieldContext Configure(FieldContext curve)
	{
		return curve;
	}

	private static BigNumber2 FromHex(string text)
	{
		return new BigNumber2(1, ByteEncoder2.akki(text));
	}
	
	private static void Register(string name, ObjectIdentifier key, ml handler)
	{
		keysByName.Add(StreamUtil.ayle(name), key);
		namesByKey.Add(key, name);
		handlersByKey.Add(key, handler);
	}
	
	public static KeyDescriptor FindHandlerByName(string name)
	{
		ObjectIdentifier key = LookupKey(name);
		if (key != null)
		{
			return ResolveByKey(key);
		}
		return null;
	}

	public static KeyDescriptor ResolveByKey(ObjectIdentifier key)
	{
		ml handler = (ml)handlersByKey[key];
		if (handler != null)
		{
			return handler.mwi();
		}
		return null;
	}

	public static ObjectIdentifier LookupKey(string name)
	{
		return (ObjectIdentifier)keysByName[StreamUtil.ayle(name)];
	}

	public static string LookupName(ObjectIdentifier key)
	{
		return (string)namesByKey[key];
	}

	/// <summary>
	/// Yields the registered names, the values of namesByKey, not the handlers.
	/// </summary>
	public static IEnumerable EnumerateHandlers()
	{
		return new EnumerableWrapper2(namesByKey.Values);
	}
}
