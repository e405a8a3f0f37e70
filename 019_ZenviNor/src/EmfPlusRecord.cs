/// <summary>
/// Models an object record whose 16-bit flags pack a dual-mode bit at bit 15 and a 7-bit object
/// type in bits 8–14, next to a count, a HandleHolder3 data object and a raw payload. The
/// constructor fixes the record type to EmfPlusObject. Size comes from the data object, and
/// equality and hashing look only at count and data.
/// </summary>
internal sealed class EmfPlusRecord : ConfigBase
{
	private int _count;

	private HandleHolder3 _data;

	private byte[] _payload;

	internal EmfPlusRecord()
	{
		SetRecordType(EmfPlusRecordType.EmfPlusObject);
	}

	/// <summary>
	/// Bit 15 of the flags, read and written by the same index in SetDualMode.
	/// </summary>
	internal bool IsDualMode() => GetFlag(15);

	internal void SetDualMode(bool value)
	{
		SetFlag(15, value);
	}

	internal EmfObjectType GetStyle()
	{
		return (EmfObjectType)(byte)((GetFlags() & 0x7F00) >> 8);
	}

	/// <summary>
	/// Clears bits 8–14 first so the old type cannot merge with the new one, then ORs in the value
	/// shifted left by 8. Setting type 3 on flags 0x8505 gives 0x8005 and then 0x8305, keeping bit
	/// 15 and the low byte.
	/// </summary>
	internal void SetStyle(EmfObjectType value)
	{
		SetFlags((short)(GetFlags() & ~0x7F00));
		SetFlags((short)(GetFlags() | (short)((byte)value << 8)));
	}

	internal byte GetTypeByte() => GetTypeId();

	internal void SetTypeByte(byte value)
	{
		SetTypeId(value);
	}

	internal int GetCount() => _count;

	internal void SetCount(int value)
	{
		_count = value;
	}

	internal HandleHolder3 GetData() => _data;

	internal void SetData(HandleHolder3 value)
	{
		_data = value;
	}

	internal byte[] GetPayload() => _payload;

	internal void SetPayload(byte[] value)
	{
		_payload = value;
	}

	/// <summary>
	/// Delegates to the data object, so SetData has to run before GetSize is called.
	/// </summary>
	internal override int GetSize()
	{
		return GetData().GetSize();
	}

	public override string ToString()
	{
		return string.Format(ResourceStrings2.GetString(-922809561),
			base.ToString(), IsDualMode(), GetStyle(), GetTypeByte(), GetCount(), GetData());
	}

	/// <summary>
	/// Flags, type byte and payload are left out, so two records that differ only there compare
	/// equal.
	/// </summary>
	protected bool EqualsRecord(EmfPlusRecord other)
	{
		return GetCount() == other.GetCount() && Equals(GetData(), other.GetData());
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
			return false;
		if (ReferenceEquals(this, obj))
			return true;
		if (obj.GetType() != GetType())
			return false;
		return EqualsRecord((EmfPlusRecord)obj);
	}

	/// <summary>
	/// Combines count and data hash with the multiplier 397; a null data object adds 0, which
	/// matches Equals treating two null data objects as equal.
	/// </summary>
	public override int GetHashCode()
	{
		return (GetCount() * 397) ^ (GetData() != null ? GetData().GetHashCode() : 0);
	}
}
