/*
 * Wraps one boxed value-type instance, or null, behind the ValueAdapter contract, and rejects
 * reference types in the constructor and in every write. Resolve takes its value from another
 * adapter. A code-7 null adapter supplies its d() result, another BoxedValue either has its fields
 * copied into this box in place or replaces it, and any other adapter supplies GetValue. Clone
 * hands the same box to the copy, so both share one object.
 */
using System;

internal sealed class BoxedValue : global::ValueAdapter
{
	private object value;
	
	public BoxedValue(object value) : base(25) 
	{
		if ((value != null) && !(value is global::System.ValueType)) 
		{
			throw new global::System.ArgumentException();
		}
		
		this.value = value;
	}
	
	public object Code() 
	{
		return this.value;
	}
	
	public void WriteValue(object value) 
	{
		if ((value != null) && !(value is global::System.ValueType)) 
		{
			throw new global::System.ArgumentException();
		}
		
		this.value = value;
	}
	
	[System.Runtime.CompilerServices.SpecialName]
	public override object GetValue() 
	{
		return this.Code();
	}
	
	[System.Runtime.CompilerServices.SpecialName]
	public override void Assign(object value) 
	{
		this.WriteValue(value);
	}
	
	private static bool IsCopyableType(global::System.Type type) 
	{
		// Generic types that match the namespace and either name fetched from ResourceStrings are
		// kept out of in-place field copying.
		if (type.IsGenericType && (type.Namespace == global::ResourceStrings.GetString(-1405737536))) 
		{
			string name = type.Name;
			if ((name == global::ResourceStrings.GetString(-1405737515)) || (name == global::ResourceStrings.GetString(-1405737498))) 
			{
				return false;
			}
		}
		
		return true;
	}
	
	public override global::ValueAdapter Resolve(global::ValueAdapter other) 
	{
		base.SetValueType(other.GetValueType());
		global::ValueAdapter source = other;
		int code = source.Code();
		if (code != 7) 
		{
			if (code != 25) 
			{
				this.WriteValue(other.GetValue());
			}
			else
			{
				object sourceValue = ((global::BoxedValue)(source)).Code();
				object targetValue = this.Code();
				if ((targetValue != null) && (sourceValue != null)) 
				{
					global::System.Type type = targetValue.GetType();
					if (!type.IsPrimitive && !type.IsEnum && (type == sourceValue.GetType()) && global::BoxedValue.IsCopyableType(type)) 
					{
						// Writes every instance field, private ones included, into the existing
						// box, so anything holding that box, such as a Clone, sees the new
						// contents.
						foreach (global::System.Reflection.FieldInfo field in type.GetFields(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic))
						{
							field.SetValue(targetValue, field.GetValue(sourceValue));
						}
						
						return this;
					}
				}
				
				this.WriteValue(sourceValue);
			}
		}
		else
		{
			this.WriteValue(((global::NullValue)(source)).d());
		}
		
		return this;
	}
	
	public override global::ValueAdapter Clone() 
	{
		global::BoxedValue copy = new global::BoxedValue(this.value);
		copy.SetValueType(this.GetValueType());
		return copy;
	}
}
