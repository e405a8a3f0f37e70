/*
 * Defines a tag schema whose TypeMap pairs seventeen resource-table names with the field type each
 * value is read or written as. Both constructors pass the same resource name to the base and build
 * TypeMap first. The dictionary constructor then assigns the supplied Values, while the
 * three-number constructor forwards its numbers to the base.
 */
using System.Collections.Generic;

internal sealed class CodeTableSchema : TiffTagEntry
{
	public CodeTableSchema(uint first, uint second, uint third) : base(ResourceStrings2.GetString(-923530704), first, second, third)
	{
		PopulateCodeTable();
	}
	public CodeTableSchema(System.Collections.Generic.Dictionary<string, object> values) : base(ResourceStrings2.GetString(-923530704))
	{
		PopulateCodeTable();
		Values = values;
	}
	protected void PopulateCodeTable()
	{
		// Each call replaces any earlier map. Dictionary.Add throws on a repeated key, so every
		// name added here must be distinct.
		TypeMap = new Dictionary<string, FieldType>();
		TypeMap.Add(ResourceStrings2.GetString(-923391652), FieldType.IntArray);
		TypeMap.Add(ResourceStrings2.GetString(-923526222), FieldType.IntArray);
		TypeMap.Add(ResourceStrings2.GetString(-923526257), FieldType.Int64);
		TypeMap.Add(ResourceStrings2.GetString(-923526298), FieldType.Int64);
		TypeMap.Add(ResourceStrings2.GetString(-923526285), FieldType.Int32);
		TypeMap.Add(ResourceStrings2.GetString(-923526329), FieldType.Int32);
		TypeMap.Add(ResourceStrings2.GetString(-923526314), FieldType.Bool);
		TypeMap.Add(ResourceStrings2.GetString(-923526312), FieldType.Bool);
		TypeMap.Add(ResourceStrings2.GetString(-923526359), FieldType.Byte);
		TypeMap.Add(ResourceStrings2.GetString(-923526338), FieldType.Byte);
		TypeMap.Add(ResourceStrings2.GetString(-923526397), FieldType.Byte);
		TypeMap.Add(ResourceStrings2.GetString(-923526392), FieldType.Byte);
		TypeMap.Add(ResourceStrings2.GetString(-923526371), FieldType.Int32);
		TypeMap.Add(ResourceStrings2.GetString(-923525906), FieldType.Int32);
		TypeMap.Add(ResourceStrings2.GetString(-923525894), FieldType.Byte);
		TypeMap.Add(ResourceStrings2.GetString(-923526183), FieldType.Byte);
		TypeMap.Add(ResourceStrings2.GetString(-923525934), FieldType.Byte);
	}
}
