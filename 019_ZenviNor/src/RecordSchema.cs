/*
 * Describes a TIFF-style tag entry whose name comes from a fixed resource string. It is built
 * either from three uint values or from a ready property dictionary. Each constructor first builds
 * TypeMap, a map from field name to field type.
 */
using System;
using System.Collections.Generic;

internal sealed class RecordSchema : TiffTagEntry
{
	public RecordSchema(uint text1, uint text2, uint text3) : base(ResourceStrings2.GetString(-923530721), text1, text2, text3)
	{
		InitializeTypeMap();
	}

	public RecordSchema(Dictionary<string, object> properties) : base(ResourceStrings2.GetString(-923530721))
	{
		InitializeTypeMap();
		Values = properties;
	}

	protected void InitializeTypeMap()
	{
		// A fresh dictionary on each call keeps Add from throwing on a repeat call. The resource
		// keys must still give distinct names, because Add throws on duplicates. The map holds
		// fifteen fields: one string, thirteen UInt32 and one UInt16.
		TypeMap = new Dictionary<string, FieldType>();
		TypeMap.Add(ResourceStrings2.GetString(-923391652), FieldType.String);
		TypeMap.Add(ResourceStrings2.GetString(-923526582), FieldType.UInt32);
		TypeMap.Add(ResourceStrings2.GetString(-923525731), FieldType.UInt32);
		TypeMap.Add(ResourceStrings2.GetString(-923525779), FieldType.UInt32);
		TypeMap.Add(ResourceStrings2.GetString(-923525765), FieldType.UInt32);
		TypeMap.Add(ResourceStrings2.GetString(-923525806), FieldType.UInt32);
		TypeMap.Add(ResourceStrings2.GetString(-923525833), FieldType.UInt32);
		TypeMap.Add(ResourceStrings2.GetString(-923525832), FieldType.UInt32);
		TypeMap.Add(ResourceStrings2.GetString(-923525872), FieldType.UInt32);
		TypeMap.Add(ResourceStrings2.GetString(-923525393), FieldType.UInt32);
		TypeMap.Add(ResourceStrings2.GetString(-923525383), FieldType.UInt32);
		TypeMap.Add(ResourceStrings2.GetString(-923525424), FieldType.UInt32);
		TypeMap.Add(ResourceStrings2.GetString(-923525463), FieldType.UInt32);
		TypeMap.Add(ResourceStrings2.GetString(-923525491), FieldType.UInt32);
		TypeMap.Add(ResourceStrings2.GetString(-923525534), FieldType.UInt16);
	}
}
