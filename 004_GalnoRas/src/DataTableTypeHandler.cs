/*
 * Converts a DataTable, or any subclass of it, to its Rows collection, and converts back by
 * returning the value unchanged.
 */
using System;
using System.Data;

internal sealed class DataTableTypeHandler : ITypeConverter
{
	internal static readonly DataTableTypeHandler Instance = new DataTableTypeHandler();

	public bool CanConvert(Type type)
	{
		return typeof(DataTable).IsAssignableFrom(type);
	}

	object ITypeConverter.Convert(object value)
	{
		return ((DataTable)value).Rows;
	}

	object ITypeConverter.ConvertBack(object value)
	{
		return value;
	}
}
