using System;
using System.Globalization;
using System.Runtime.Serialization;

/// <summary>
/// Converts deserialized values to the requested types.
/// </summary>
internal sealed class SerializationValueConverter : IFormatterConverter
{
    private readonly IJsonConverter _jsonConverter;
    private readonly TypedValueWrapper _writingContext;
    private readonly ConfigurationState _readingContext;

    /// <summary>
    /// Initializes a new instance of the <see cref="SerializationValueConverter" /> class.
    /// </summary>
    /// <param name="jsonConverter">The converter.</param>
    /// <param name="writingContext">The value wrapper.</param>
    /// <param name="readingContext">The configuration state.</param>
    public SerializationValueConverter(IJsonConverter jsonConverter, TypedValueWrapper writingContext, ConfigurationState readingContext)
    {
        // The reading context is not checked and may be null.
        ArgumentCheck.NotNull(jsonConverter, StringTable.DecodeString(2109242795));
        ArgumentCheck.NotNull(writingContext, StringTable.DecodeString(2109224421));

        this._jsonConverter = jsonConverter;
        this._writingContext = writingContext;
        this._readingContext = readingContext;
    }

    /// <summary>
    /// Gets value from the specified node.
    /// </summary>
    /// <typeparam name="T">The value type.</typeparam>
    /// <param name="value">The node.</param>
    /// <returns>The value.</returns>
    private T ConvertValue<T>(object value)
    {
        ArgumentCheck.NotNull(value, StringTable.DecodeString(2109497878));
        // The invariant culture makes number and date parsing independent of the thread culture.
        return (T)System.Convert.ChangeType(((TypedValue)value).GetValue(), typeof(T), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the node to an object of the target type.
    /// </summary>
    /// <param name="source">The object to convert.</param>
    /// <param name="targetType">The target type.</param>
    /// <returns>The converted object.</returns>
    /// <exception cref="ArgumentException">Unexpected node type.</exception>
    public object Convert(object source, Type targetType)
    {
        ArgumentCheck.NotNull(source, StringTable.DecodeString(2109497878));
        // Only enumeration nodes can be read into an arbitrary type; other inputs throw
        // ArgumentException.
        EnumerationItem node = source as EnumerationItem;
        if (node == null)
        {
            throw new ArgumentException(StringTable.DecodeString(2109224212), StringTable.DecodeString(2109224241));
        }

        return this._jsonConverter.Read(node, targetType, this._writingContext, this._readingContext);
    }

    /// <summary>
    /// Converts the value to the specified type code.
    /// </summary>
    /// <param name="source">The object to convert.</param>
    /// <param name="resultTypeCode">The target object type.</param>
    /// <returns>The converted value.</returns>
    /// <exception cref="InvalidCastException">The current type does not support this conversion, or the conversion cannot be done for other reasons like type overflows.</exception>
    /// <exception cref="FormatException">The value is not of the correct format for the conversion.</exception>
    public object Convert(object source, TypeCode resultTypeCode)
    {
        ArgumentCheck.NotNull(source, StringTable.DecodeString(2109497878));
        TypedValue value = source as TypedValue;
        // Typed values are unwrapped first; any other object is converted as it is.
        return System.Convert.ChangeType(value != null ? value.GetValue() : source, resultTypeCode, CultureInfo.InvariantCulture);
    }
}
