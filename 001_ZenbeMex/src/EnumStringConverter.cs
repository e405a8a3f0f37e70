using System;

/// <summary>
/// Converts an enum to or from its string representation.
/// </summary>
[LookupName("JsonStringEnumConverter cannot be statically analyzed and requires runtime code generation. Applications should use the generic JsonStringEnumConverter<TEnum> instead.")]
internal sealed class EnumStringConverter : TypeResolverBase
{
    private readonly NameConverterBase namingPolicy;
    private readonly global::System.Text.Json.Serialization.Converters.EnumConverterOptions converterOptions;

    /// <summary>
    /// Uses no naming policy and allows integer values.
    /// </summary>
    public EnumStringConverter() : this((NameConverterBase)null, true) { }

    /// <summary>
    /// Initializes a new instance of <see cref="EnumStringConverter"/>.
    /// </summary>
    /// <param name="namingPolicy">Optional naming policy for writing enum values.</param>
    /// <param name="allowIntegerValues">True to allow undefined enum values. When true, if an enum value isn't
    /// defined it will output as a number rather than a string.</param>
    public EnumStringConverter(NameConverterBase namingPolicy = null, bool allowIntegerValues = true)
    {
        this.namingPolicy = namingPolicy;
        // With integer values allowed, both names and numbers are accepted. Otherwise only names
        // are accepted.
        converterOptions = allowIntegerValues ?
            global::System.Text.Json.Serialization.Converters.EnumConverterOptions.AllowStrings |
            global::System.Text.Json.Serialization.Converters.EnumConverterOptions.AllowNumbers :
            global::System.Text.Json.Serialization.Converters.EnumConverterOptions.AllowStrings;
    }

    public sealed override bool SupportsType(System.Type typeToConvert)
    {
        return typeToConvert.IsEnum;
    }

    public sealed override ValueConverter2 ankm(global::System.Type typeToConvert, SerializationContext options)
    {
        // A non-enum type is passed to ErrorReporter3.epis before the converter is built.
        if (!typeToConvert.IsEnum)
        {
            ErrorReporter3.epis(typeToConvert);
        }

        return xos.fbno(typeToConvert, converterOptions, namingPolicy, options);
    }
}
