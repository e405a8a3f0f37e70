/*
 * Type converter that wraps any IDataReader in a DataReaderEnumerator on Convert and returns
 * values unchanged on ConvertBack; one shared Instance serves all callers.
 */
using System;
using System.Data;

internal sealed class DataReaderFactory : ITypeConverter
{
    internal static readonly DataReaderFactory Instance = new DataReaderFactory();

    public bool CanConvert(Type type)
    {
        return typeof(IDataReader).IsAssignableFrom(type);
    }

    object ITypeConverter.Convert(object value)
    {
        return new DataReaderEnumerator((IDataReader) value);
    }

    object ITypeConverter.ConvertBack(object value)
    {
        return value;
    }
}
