/*
 * Holds a kind byte, a subkind byte and a byte payload as a serialized value, with value equality
 * over all three. Only the payload accessors and the payload part of the hash take the lock; kind
 * and subKind are read and written without it. ToBytes and CopyValue both go through
 * BinaryPacker.PackBytes.
 */
using System;

[Configuration(FormatKind.Binary)]
internal sealed class BinaryKeyValue : ICloneable
{
	[Serialized]
	private byte[] payload;

	[Serialized]
	private byte subKind;

	[Serialized]
	private byte kind;

	private readonly object syncRoot = new object();

	[DefaultConstructor]
	public BinaryKeyValue()
	{
	}

	/// <summary>
	/// Unlike SetPayload and the default constructor, this rejects a null payload.
	/// </summary>
	public BinaryKeyValue(byte kind, byte subKind, byte[] payload)
	{
		if (payload == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522758690));
		}
		this.kind = kind;
		this.subKind = subKind;
		this.payload = payload;
	}

	public byte[] GetPayload()
	{
		lock (syncRoot)
		{
			return payload;
		}
	}

	public void SetPayload(byte[] value)
	{
		lock (syncRoot)
		{
			payload = value;
		}
	}

	public byte GetSubKind()
	{
		return subKind;
	}

	public void SetSubKind(byte value)
	{
		subKind = value;
	}

	public byte GetKind()
	{
		return kind;
	}

	public void SetKind(byte value)
	{
		kind = value;
	}

	/// <summary>
	/// Two nulls are equal and one null is not; only when both are set does EqualsValue compare
	/// contents.
	/// </summary>
	public static bool operator ==(BinaryKeyValue left, BinaryKeyValue right)
	{
		if ((object)left == null)
		{
			return (object)right == null;
		}
		if ((object)right == null)
		{
			return (object)left == null;
		}
		return left.EqualsValue(right);
	}

	public static bool operator !=(BinaryKeyValue left, BinaryKeyValue right)
	{
		return !(left == right);
	}

	public override bool Equals(object obj)
	{
		return obj is BinaryKeyValue && EqualsValue((BinaryKeyValue)obj);
	}

	/// <summary>
	/// Compares kind, then subKind, then the payloads via ArrayHelper2.ArrayEquals. other must not
	/// be null, since its fields are read directly.
	/// </summary>
	public bool EqualsValue(BinaryKeyValue other)
	{
		if (kind != other.kind)
		{
			return false;
		}
		if (subKind != other.subKind)
		{
			return false;
		}
		return ArrayHelper2.ArrayEquals(payload, other.payload);
	}

	/// <summary>
	/// Folds kind, subKind and every payload byte with multiplier 23 from seed 17, so the cost
	/// grows with payload length. The hash changes when any of them is set, so do not mutate an
	/// instance while it is a dictionary or set key.
	/// </summary>
	public override int GetHashCode()
	{
		int hash = 17;
		hash = 23 * hash + kind.GetHashCode();
		hash = 23 * hash + subKind.GetHashCode();
		lock (syncRoot)
		{
			if (payload != null)
			{
				for (int i = 0; i < payload.Length; i++)
				{
					hash = 23 * hash + payload[i].GetHashCode();
				}
			}
		}
		return hash;
	}

	public BinaryKeyValue CopyValue()
	{
		// The copy's payload is what PackBytes returns for a one-element array holding the current
		// payload, not the payload array passed on directly.
		return new BinaryKeyValue(kind, subKind, BinaryPacker.PackBytes(new object[] { payload }));
	}

	public byte[] ToBytes()
	{
		// Packs kind, subKind and payload, in that order.
		return BinaryPacker.PackBytes(new object[] { kind, subKind, payload });
	}

	object ICloneable.Clone()
	{
		return CopyValue();
	}
}
