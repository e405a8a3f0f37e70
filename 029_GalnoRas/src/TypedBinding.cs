/*
 * Abstract node that passes its kind to the base class and stores a source type, null until
 * SetSourceType is called; value access and compatibility checks are left to subclasses.
 */
using System;

internal abstract class TypedBinding : UnsupportedValueNode
{
	private Type sourceType;

	public abstract object GetValue2();

	public abstract void SetValue2(object value);

	public abstract bool IsCompatible(TypedBinding other);

	public TypedBinding(int kind)
		: base(kind)
	{
	}

	public Type GetSourceType()
	{
		return sourceType;
	}

	public void SetSourceType(Type type)
	{
		sourceType = type;
	}
}
