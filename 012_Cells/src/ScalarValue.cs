/*
 * Holds either a number from 1 to 999 or a text of at most three characters, wrapped in a matching
 * inner serializable object to which GetIdentity is forwarded.
 */
using System;

internal sealed class ScalarValue : SerializableBase, IEncodable
{
	public ScalarValue(int value)
	{
		if (value > 999 || value < 1)
		{
			throw new ArgumentException(StringPool.Lookup(-188307957) + 1.ToString() + StringPool.Lookup(-187895717) + 999.ToString() + StringPool.Lookup(-187749573));
		}
		this.innerValue = new Header(value);
	}

	public ScalarValue(string value)
	{
		if (value.Length > 3)
		{
			throw new ArgumentException(StringPool.Lookup(-188307713) + 3.ToString());
		}
		this.innerValue = new PointerTypeRef(value);
	}

	/// <summary>
	/// Null and existing instances pass through unchanged; wrapped number or text objects are
	/// rebuilt through the constructors, so their range checks apply again.
	/// </summary>
	public static ScalarValue FromObject(object value)
	{
		if (value == null || value is ScalarValue)
		{
			return (ScalarValue)value;
		}
		if (value is Header)
		{
			return new ScalarValue(Header.GetInstance(value).IntValue());
		}
		if (value is PointerTypeRef)
		{
			return new ScalarValue(PointerTypeRef.FromObject(value).GetValue());
		}
		throw new ArgumentException(StringPool.Lookup(-188308791) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188307800));
	}

	public bool IsTextValue()
	{
		return this.innerValue is PointerTypeRef;
	}

	/// <summary>
	/// Casts the inner value, so check IsTextValue first; asking for the wrong kind, here or in
	/// GetNumber, throws InvalidCastException.
	/// </summary>
	public string GetText()
	{
		return ((PointerTypeRef)this.innerValue).GetValue();
	}

	public int GetNumber()
	{
		return ((Header)this.innerValue).IntValue();
	}

	public override Asn1Object GetIdentity()
	{
		return this.innerValue.GetIdentity();
	}

	internal SerializableBase innerValue;
}
