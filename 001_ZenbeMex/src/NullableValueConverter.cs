/*
 * Converter factory that, for a generic type accepted by end.azpu, takes the type's first type
 * argument and asks the context for that argument's converter. It then either returns that
 * converter as is or wraps it in pyj<T>, which is built through reflection.
 */
using System;
using System.Reflection;

[UnanalyzableCodeWarning("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
internal sealed class NullableValueConverter : ConverterFactory2
{
	public NullableValueConverter()
	{
	}

	public override bool CanConvert(Type type)
	{
		return end.azpu(type);
	}

	public override ElementHandle CreateConverter(Type type, ConvertContext context)
	{
		Type valueType = type.GetGenericArguments()[0];
		ElementHandle valueConverter = context.awrm(valueType);
		// A value-type argument whose converter reports a non-value aaky() type gets that
		// converter unchanged; every other case is wrapped.
		if (!valueConverter.aaky().IsValueType && valueType.IsValueType)
		{
			return valueConverter;
		}
		return WrapConverter(valueType, valueConverter);
	}

	public static ElementHandle WrapConverter(Type valueType, ElementHandle valueConverter)
	{
		// Only public instance constructors are searched, and the one argument passed is the inner
		// converter, so pyj<T> needs a public constructor that takes it.
		return (ElementHandle)Activator.CreateInstance(GetConverterType(valueType), BindingFlags.Instance | BindingFlags.Public, null, new object[1] { valueConverter }, null);
	}

	[etf("ReflectionAnalysis", "IL2071:UnrecognizedReflectionPattern", fjwq = "'NullableConverter<T> where T : struct' implies 'T : new()', so the trimmer is warning calling MakeGenericType here because valueTypeToConvert's constructors are not annotated. But NullableConverter doesn't call new T(), so this is safe.")]
	[return: lmf(mxq.PublicConstructors)]
	private static Type GetConverterType(Type valueType)
	{
		return typeof(pyj<>).MakeGenericType(valueType);
	}
}
