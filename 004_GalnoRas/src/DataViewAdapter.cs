/*
 * Lets a DataView be handled as a convertible type: it passes through unchanged going forward and
 * unwraps to its underlying table going back.
 */
using System;
using System.Data;

internal sealed class DataViewAdapter : ITypeConverter
{
    internal static readonly DataViewAdapter Instance = new DataViewAdapter();

    public bool CanConvert(Type type)
    {
        // Derived view types also match, not only DataView itself.
        return typeof(DataView).IsAssignableFrom(type);
    }

    object ITypeConverter.Convert(object value)
    {
        return value;
    }

    object ITypeConverter.ConvertBack(object value)
    {
        return ((DataView)value).Table;
    }
}
