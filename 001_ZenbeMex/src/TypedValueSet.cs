/*
 * Three-field record over the base value array, where slot 1 holds a Type and slot 2 holds its
 * value. Create returns null when the base reports the values invalid.
 */
using System;
using ZenbeMex.Layout;

internal sealed class TypedValueSet : ValueRecordBase
{
	private TypedValueSet(object[] d) : base(d)
	{
	}

	internal TypedValueSet()
	{
	}

	internal static TypedValueSet Create(object[] d)
	{
		TypedValueSet valueSet = new TypedValueSet(d);
		if (!valueSet.IsValid())
		{
			return null;
		}
		return valueSet;
	}

	internal Type GetValueType()
	{
		// The slot is cast to Type, so a non-Type object in slot 1 throws InvalidCastException.
		return (Type)this.GetValues()[1];
	}

	internal void SetValueType(Type d)
	{
		this.GetValues()[1] = d;
	}

	internal object GetValue()
	{
		return this.GetValues()[2];
	}

	internal void SetValue(object d)
	{
		this.GetValues()[2] = d;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override string GetTypeName()
	{
		return StringTable.Get(1247367902);
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override int GetFieldCount()
	{
		return 3;
	}
}
