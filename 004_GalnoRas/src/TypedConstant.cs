/*
 * Represents a constant expression node that holds a value together with the type it was created
 * with. Create takes the type from the value's runtime type through ReflectionHelper3. The shared
 * Null instance covers the null case with type object. IsZero answers only for non-nullable
 * primitive values other than char.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class TypedConstant : ResolvableNode
{
	private TypedConstant(Type type, object value)
		: base(type)
	{
		this.value = value;
	}
	internal static readonly TypedConstant Null = new TypedConstant(typeof(object), null);

	private readonly object value;
	/// <summary>
	/// A null value cannot go through Create, because GetType is called on it. TypedConstant.Null
	/// covers that case.
	/// </summary>
	internal static TypedConstant Create(object value)
	{
		Type type = ReflectionHelper3.GetEffectiveType(value.GetType());
		TypedConstant result = new TypedConstant(type, value);
		return result;
	}
	public override object Object()
	{
		object result = value;
		return result;
	}
	internal override ResultBundle GetTypeInfo()
	{
		// The value is returned only when the static type is exactly ResultBundle. Any other type
		// gives null.
		if (GetStaticType() != typeof(ResultBundle))
		{
			return null;
		}
		ResultBundle result = (ResultBundle)value;
		return result;
	}
	[SpecialName]
	internal override ExpressionKind CreateNode()
	{
		return ExpressionKind.Constant;
	}
	[SpecialName]
	internal override bool IsConstant()
	{
		return true;
	}
	[SpecialName]
	internal override object GetConstantValue()
	{
		object result = value;
		return result;
	}
	[SpecialName]
	public override bool IsValid()
	{
		bool result = value == null;
		return result;
	}
	[SpecialName]
	
	internal override bool IsZero()
	{
		// For example, an int constant 0 passes these checks, converts to 0.0 and gives true. A
		// char or nullable constant gives false whatever its value.
		if (!IsPrimitive() || IsNullable() || GetTypeCode() == TypeCode.Char)
		{
			return false;
		}
		if (value != null)
		{
			return TypeCodeConverter.ToDouble(value, GetTypeCode()) == 0.0;
		}
		return false;
	}
}
