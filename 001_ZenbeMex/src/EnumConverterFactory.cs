/*
 * Converter factory that accepts only the enum type T and keeps a DayNameTranslator naming policy
 * and an EnumConverterOptions value.
 */
using System;
using System.Text.Json.Serialization.Converters;

internal sealed class EnumConverterFactory<T> : JsonConverterFactoryBase where T : struct, Enum
{
    private readonly DayNameTranslator _namingPolicy;

    private readonly EnumConverterOptions _converterOptions;

    public EnumConverterFactory()
        : this(null, true)
    {
    }

    public EnumConverterFactory(DayNameTranslator namingPolicy = null, bool allowIntegerValues = true)
    {
        _namingPolicy = namingPolicy;
        // true gives 3 and false gives 1, so the flag only toggles the bit with value 2.
        _converterOptions = (EnumConverterOptions)(allowIntegerValues ? 3 : 1);
    }

    public sealed override bool CanConvert(Type typeToConvert)
    {
        return typeToConvert == typeof(T);
    }
}
