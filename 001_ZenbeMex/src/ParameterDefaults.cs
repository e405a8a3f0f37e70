/// <summary>
/// Reads a reflection parameter's default value. A FormatException raised for DateTime parameters
/// is treated as "a default exists but cannot be read". TryGetDefaultValue then replaces a missing
/// value for a non-nullable value type with a zeroed instance, and turns the raw value of a
/// nullable enum into that enum.
/// </summary>
internal static class ParameterDefaults
{
	public static bool TryGetDefaultValue(System.Reflection.ParameterInfo parameter, out object value)
	{
		bool flag;
		bool result = ParameterDefaults.HasDefault(parameter, out flag);
		value = null;
		if (result)
		{
			if (flag)
			{
				value = parameter.DefaultValue;
			}
			bool flag2 = parameter.ParameterType.IsGenericType && parameter.ParameterType.GetGenericTypeDefinition() == typeof(System.Nullable<>);
			// A null default for a non-nullable value type becomes a zeroed instance, so an
			// unreadable DateTime default becomes default(DateTime).
			if (value == null && parameter.ParameterType.IsValueType && !flag2)
			{
				value = ParameterDefaults.CreateUninitialized(parameter.ParameterType);
			}
			// For Nullable of an enum, a stored raw value such as 2 becomes the enum value 2.
			if (value != null && flag2)
			{
				System.Type underlyingType = System.Nullable.GetUnderlyingType(parameter.ParameterType);
				if (underlyingType != null && underlyingType.IsEnum)
				{
					value = System.Enum.ToObject(underlyingType, value);
				}
			}
		}
		return result;
	}
	public static bool HasDefault(System.Reflection.ParameterInfo parameter, out bool readable)
	{
		readable = true;
		bool result;
		try
		{
			// The filter catches the exception only for DateTime parameters; for other types it
			// propagates.
			result = parameter.HasDefaultValue;
		}
		catch (System.FormatException) when (parameter.ParameterType == typeof(System.DateTime))
		{
			readable = false;
			result = true;
		}
		return result;
	}
	[NamedValueAttribute("ReflectionAnalysis", "IL2067:UnrecognizedReflectionPattern", Note = "CreateValueType is only called on a ValueType. You can always create an instance of a ValueType.")]
	internal static object CreateUninitialized(System.Type type)
	{
		// No constructor runs, so a value type comes back with every field zeroed.
		return System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
	}
}
