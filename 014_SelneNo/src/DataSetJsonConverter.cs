/*
 * Converts a DataSet to and from a JSON object with one property per table, and hands each table's
 * body to DataTableConverter.
 */
using System;
using System.Data;

internal sealed class DataSetJsonConverter : JsonConverterBase
{
	public DataSetJsonConverter()
	{
	}

	public override void WriteJson(JsonWriter writer, object value, FormatterSettingsBase settings)
	{
		if (value == null)
		{
			writer.WriteNull();
			return;
		}
		DataSet dataSet = (DataSet)value;
		MemberSerializerBase resolver = settings.GetContractResolver() as MemberSerializerBase;
		DataTableConverter dataTableConverter = new DataTableConverter();
		writer.WriteStartObject();
		foreach (DataTable dataTable in dataSet.Tables)
		{
			// Table names go through the resolver's naming rule only when the resolver is a
			// MemberSerializerBase; otherwise the raw name is written.
			writer.WritePropertyName((resolver != null) ? resolver.GetResolvedPropertyName(dataTable.TableName) : dataTable.TableName);
			dataTableConverter.WriteJson(writer, dataTable, settings);
		}
		writer.WriteEndObject();
	}

	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, FormatterSettingsBase settings)
	{
		if (reader.GetTokenType() == Newtonsoft.Json.JsonToken.Null)
		{
			return null;
		}
		// A derived DataSet type is created through its parameterless constructor.
		DataSet dataSet = (objectType == typeof(DataSet)) ? new DataSet() : ((DataSet)Activator.CreateInstance(objectType));
		DataTableConverter dataTableConverter = new DataTableConverter();
		// Moves from the opening token to the first property name, or to the closing token when
		// the object is empty.
		reader.Read();
		while (reader.GetTokenType() == Newtonsoft.Json.JsonToken.PropertyName)
		{
			DataTable dataTable = dataSet.Tables[(string)reader.GetValue()];
			bool exists = dataTable != null;
			// A table already in the set is filled in place and is not added again; a missing one
			// is created by the converter and then added.
			dataTable = (DataTable)dataTableConverter.ReadJson(reader, typeof(DataTable), dataTable, settings);
			if (!exists)
			{
				dataSet.Tables.Add(dataTable);
			}
			reader.Read();
		}
		return dataSet;
	}

	public override bool CanConvert(Type objectType)
	{
		return typeof(DataSet).IsAssignableFrom(objectType);
	}
}
