/*
 * Holds a boxed value-type instance, or null, as an operand with type code 25; the constructor and
 * SetValue4 reject any reference type with ArgumentException. When another ObjectValue is assigned
 * and both boxes hold the same non-primitive, non-enum type, Assign copies every instance field
 * into the existing box by reflection instead of replacing it. In all other cases the source value
 * is stored.
 */
using System;
using System.Reflection;

internal sealed class ObjectValue : OperandBase
{
	private object value;

	public ObjectValue(object value) : base(25)
	{
		if (value != null && !(value is ValueType))
		{
			throw new ArgumentException();
		}
		this.value = value;
	}

	public object GetValue7()
	{
		return value;
	}

	public void SetValue4(object value)
	{
		if (value != null && !(value is ValueType))
		{
			throw new ArgumentException();
		}
		this.value = value;
	}

	public override object GetValue()
	{
		return GetValue7();
	}

	public override void SetValue(object value)
	{
		SetValue4(value);
	}

	private static bool CanCopyFields(Type type)
	{
		// Generic types in one resource-named namespace with either of two resource names are kept
		// out of the field copy and are replaced whole.
		if (type.IsGenericType && type.Namespace == ResourceStrings.azv(844094153))
		{
			string name = type.Name;
			if (name == ResourceStrings.azv(844094204) || name == ResourceStrings.azv(844094179))
			{
				return false;
			}
		}
		return true;
	}

	public override OperandBase Assign(OperandBase other)
	{
		azl(other.evh());
		int typeCode = other.azl();
		if (typeCode == 7)
		{
			SetValue4(((ValueCell)other).GetValue3());
			return this;
		}
		if (typeCode != 25)
		{
			SetValue4(other.GetValue());
			return this;
		}
		object source = ((ObjectValue)other).GetValue7();
		object target = GetValue7();
		if (target != null && source != null)
		{
			Type type = target.GetType();
			if (!type.IsPrimitive && !type.IsEnum && type == source.GetType() && CanCopyFields(type))
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					field.SetValue(target, field.GetValue(source));
				}
				return this;
			}
		}
		SetValue4(source);
		return this;
	}

	public override OperandBase Clone()
	{
		// The clone receives the same boxed object, so a later field copy by Assign on either
		// instance shows through both.
		ObjectValue copy = new ObjectValue(value);
		copy.azl(evh());
		return copy;
	}
}
