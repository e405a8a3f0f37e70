/// <summary>
/// Constant value wrapping one object, typed by TypeUtil.etqd applied to that object's runtime
/// type.
/// </summary>
internal sealed class ObjectValue : ValueBase
{
	private readonly object value;

	private ObjectValue(System.Type type, object value)
		: base(type)
	{
		this.value = value;
	}

	/// <summary>
	/// Shared null constant typed as object, since a null has no runtime type to derive one from.
	/// </summary>
	internal static readonly ObjectValue NullValue = new ObjectValue(typeof(object), null);

	internal static ObjectValue ForValue(object value)
	{
		// value.GetType() throws NullReferenceException on null, so nulls have to use NullValue.
		return new ObjectValue(TypeUtil.etqd(value.GetType()), value);
	}

	public override object GetRawValue()
	{
		return value;
	}

	internal override Descriptor AsDescriptor()
	{
		// Returns the value only when the recorded type is exactly Descriptor; otherwise it
		// returns null.
		if (bcwo() != typeof(Descriptor))
		{
			return null;
		}
		return (Descriptor)value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override ValueKind GetKind()
	{
		return (ValueKind)6;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsConstant()
	{
		return true;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override object GetObject()
	{
		return value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsNull()
	{
		return value == null;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsZeroNumber()
	{
		// True only when bnsi() holds and bnsd() does not, the type code is not Char, the value is
		// non-null, and NumberMath.ekfn converts it to 0.0.
		return bnsi() && !bnsd() && bnrz() != System.TypeCode.Char && value != null && NumberMath.ekfn(value, bnrz()) == 0.0;
	}
}
