/*
 * Wraps either a boxed value type or null as a cell of type id 25; the constructor and SetValue
 * reject reference types with ArgumentException.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

internal sealed class ObjectValue : CellBase
{
	private object boxed;

	public ObjectValue(object value)
		: base(25)
	{
		if (value != null && !(value is ValueType))
		{
			throw new ArgumentException();
		}
		boxed = value;
	}

	public object GetValue()
	{
		return boxed;
	}

	public void SetValue(object value)
	{
		if (value != null && !(value is ValueType))
		{
			throw new ArgumentException();
		}
		boxed = value;
	}

	[SpecialName]
	public override object ReadValue()
	{
		return GetValue();
	}

	[SpecialName]
	public override void WriteValue(object value)
	{
		SetValue(value);
	}

	/// <summary>
	/// Keeps Nullable`1, and the generic System type named by the pooled string, out of
	/// field-by-field copying.
	/// </summary>
	private static bool CanCopyFields(Type type)
	{
		if (type.IsGenericType && type.Namespace == "System")
		{
			string name = type.Name;
			if (name == "Nullable`1" || name == StringPool.Lookup(-187752210))
			{
				return false;
			}
		}
		return true;
	}

	public override CellBase AssignFrom(CellBase source)
	{
		SetFlags(source.GetFlags());
		switch (source.GetTypeId())
		{
		case 7:
			SetValue(((ValueNode3)(object)source).Payload());
			break;
		case 25:
		{
			object obj2 = ((ObjectValue)(object)source).GetValue();
			object obj = GetValue();
			// When both values share a type that is neither primitive nor enum, every instance
			// field is copied into this cell's existing box, so an object returned earlier by
			// GetValue sees the change. Otherwise the source value itself is stored.
			if (obj != null && obj2 != null)
			{
				Type type = obj.GetType();
				if (!type.IsPrimitive && !type.IsEnum && (object)type == (object)obj2.GetType() && CanCopyFields(type))
				{
					FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
					for (int i = 0; i < fields.Length; i++)
					{
						FieldInfo fieldInfo = fields[i];
						fieldInfo.SetValue(obj, fieldInfo.GetValue(obj2));
					}
				}
				else
				{
					SetValue(obj2);
				}
			}
			else
			{
				SetValue(obj2);
			}
			break;
		}
		default:
			SetValue(source.ReadValue());
			break;
		}
		return this;
	}

	public override CellBase Clone()
	{
		// RuntimeHelpers.GetObjectValue copies a boxed value type, so the clone does not share the
		// box that AssignFrom may later change in place.
		ObjectValue copy = new ObjectValue(RuntimeHelpers.GetObjectValue(boxed));
		copy.SetFlags(GetFlags());
		return copy;
	}
}
