/*
 * FromObject returns an ObjectWrapper2 unchanged and builds a new one for a DescribedBase. Any
 * other value throws an ArgumentException that names its type.
 */
using System;

internal sealed class ObjectWrapper2 : SerializableBase
{
	public static ObjectWrapper2 FromObject(object value)
	{
		if (value is ObjectWrapper2)
		{
			return (ObjectWrapper2)value;
		}
		if (value is DescribedBase)
		{
			return new ObjectWrapper2();
		}
		throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188233573));
	}

	public override Asn1Object GetIdentity()
	{
		return Defaults.kdx;
	}
}
