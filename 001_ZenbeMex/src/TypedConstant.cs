/*
 * Binds a fixed value to a declared type and reports itself as a constant kind; the constructor
 * rejects a null type and any non-null value that is not an instance of that type.
 */
using System;

internal sealed class TypedConstant : BindingSource2
{
	private readonly Type declaredType;

	private readonly ServiceKind kind = ServiceKind.Constant;

	public TypedConstant(Type type, object value)
		: base(ContextHandle.CreateDefault())
	{
		declaredType = type ?? throw new ArgumentNullException(StringTable.GetString(1247510881));
		if (value != null && !type.IsInstanceOfType(value))
		{
			throw new ArgumentException(ErrorMessages2.Format(ErrorMessages2.ValueTypeMismatch(), value.GetType(), type));
		}
		SetValue(value);
	}

	internal object GetValue5()
	{
		return GetValue();
	}

	public override Type GetDeclaredType()
	{
		return declaredType;
	}

	public override Type GetValueType()
	{
		// A null value reports the declared type; otherwise the value's runtime type, which can be
		// a subtype.
		return GetValue5()?.GetType() ?? declaredType;
	}

	public override ServiceKind CreateAccessor()
	{
		return kind;
	}
}
