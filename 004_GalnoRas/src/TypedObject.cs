/*
 * Abstract value holder whose subclasses provide element access and equality, with a value type
 * that is stored and set separately.
 */
using System;

internal abstract class TypedObject : ValueSlotBase
{
	public abstract object GetElement();

	public abstract void SetValue(object value);

	public abstract bool ValueEquals(TypedObject other);

	private Type valueType;
	public Type GetValueType()
	{
		Type result = valueType;
		return result;
	}

	public void SetValueType(Type value)
	{
		valueType = value;
	}
}
