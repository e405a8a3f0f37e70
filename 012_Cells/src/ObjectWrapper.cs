/*
 * Wraps a non-null Header as a serializable object and exposes the same Header through GetInner
 * and GetIdentity. FromObject turns an arbitrary value into a wrapper, and FromReader first parses
 * a Header from a source.
 */
using System;

internal sealed class ObjectWrapper : SerializableBase
{
	public ObjectWrapper(Header pFunc)
	{
		if (pFunc == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188303608));
		}
		this.header = pFunc;
	}

	public static ObjectWrapper FromReader(Source dis, bool bUseLocale)
	{
		return ObjectWrapper.FromObject(Header.abwv(dis, bUseLocale));
	}

	public static ObjectWrapper FromObject(object pObj)
	{
		// Null maps to null, an existing wrapper is returned unchanged, and a Header gets a new
		// wrapper. Any other type throws ArgumentException, and its message includes the type
		// name.
		if (pObj == null)
		{
			return null;
		}
		if (pObj is ObjectWrapper)
		{
			return (ObjectWrapper)pObj;
		}
		if (pObj is Header)
		{
			return new ObjectWrapper((Header)pObj);
		}
		throw new ArgumentException(StringPool.Lookup(-188303587) + StreamUtil.GetTypeName(pObj), StringPool.Lookup(-188303375));
	}

	public Header GetInner()
	{
		return this.header;
	}

	public override Asn1Object GetIdentity()
	{
		return this.header;
	}

	private readonly Header header;
}
