/// <summary>
/// Holds a typed value and a fallback value, with three bits in one flags byte. Bit 0 records that
/// a fallback was set, bit 1 that a value was set, and bit 2 whether the data kind is Present.
/// GetValue52 returns the fallback while no value is set and a fallback exists, and returns the
/// stored value otherwise. The overridden base members read and write these bits.
/// </summary>
[Label]
internal abstract class FlaggedEntityValue<TValue> : CadObjectBase
{
	private TValue value;
	private TValue fallbackValue;
	private byte flags;
	public FlaggedEntityValue(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute entityAttribute)
		: base(entityAttribute)
	{
	}

	public FlaggedEntityValue(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute entityAttribute, AttributeDataKind kind)
		: base(entityAttribute, kind)
	{
	}

	public FlaggedEntityValue()
	{
	}

	/// <summary>
	/// Sets the attribute field directly. SetValue(kind) resolves to the data-kind overload,
	/// because an AttributeDataKind cannot convert to TValue, so this call sets bit 2 rather than
	/// the value.
	/// </summary>
	public FlaggedEntityValue(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute entityAttribute, AttributeDataKind kind, TValue defaultValue)
	{
		attribute = entityAttribute;
		SetValue(kind);
		SetFallbackValue(defaultValue);
	}

	/// <summary>
	/// For example, after only SetFallbackValue(5), bits 0 and 1 read 1 and 0, and 5 is returned.
	/// After SetValue(7), both bits are set and 7 is returned. SetLocked(false) then makes it
	/// return 5 again.
	/// </summary>
	public TValue GetValue52()
	{
		if (!IsLocked() && IsFrozen())
		{
			return GetFallbackValue();
		}
		return value;
	}

	public void SetValue(TValue newValue)
	{
		SetLocked(true);
		value = newValue;
	}

	public TValue GetFallbackValue()
	{
		return fallbackValue;
	}

	public void SetFallbackValue(TValue newValue)
	{
		flags = SetBit(flags, 0);
		fallbackValue = newValue;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsFrozen()
	{
		return IsBitSet(flags, 0);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override AttributeDataKind GetValue()
	{
		return ToDataKind(IsBitSet(flags, 2));
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetValue(AttributeDataKind kind)
	{
		flags = (FromDataKind(kind) ? SetBit(flags, 2) : ClearBit(flags, 2));
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsLocked()
	{
		return IsBitSet(flags, 1);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetLocked(bool locked)
	{
		flags = (locked ? SetBit(flags, 1) : ClearBit(flags, 1));
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsHidden()
	{
		return GetValue() == AttributeDataKind.None;
	}

	/// <summary>
	/// The cast throws InvalidCastException when the object is not a TValue.
	/// </summary>
	public override void SetValueObject(object newValue)
	{
		SetValue((TValue)newValue);
	}

	private static byte SetBit(byte source, int bit)
	{
		return (byte)(source | (1 << bit));
	}

	private static byte ClearBit(byte source, int bit)
	{
		return (byte)(source & ~(1 << bit));
	}

	private static bool IsBitSet(byte source, int bit)
	{
		return (source & (1 << bit)) != 0;
	}

	private static AttributeDataKind ToDataKind(bool present)
	{
		if (!present)
		{
			return AttributeDataKind.None;
		}
		return AttributeDataKind.Present;
	}

	private static bool FromDataKind(AttributeDataKind kind)
	{
		switch (kind)
		{
			case AttributeDataKind.None:
				return false;
			case AttributeDataKind.Present:
				return true;
			default:
				throw new System.ArgumentOutOfRangeException("kind");
		}
	}
}
