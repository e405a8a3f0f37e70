/*
 * Element holding a reference type, written to JSON as the enum name, and a Type string that
 * starts as a looked-up value and can be overwritten.
 */
using Aspose.OMR.OMRFile;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

internal sealed class ReferenceOmrElement : OmrElement
{
	private FieldSource referenceType;

	private string type = StringResolver.Lookup(-1098456875);

	/// <summary>
	/// Order 7 puts this after Type, which has Order 1, in the JSON output.
	/// </summary>
	[JsonProperty("ReferenceType", Order = 7)]
	[JsonConverter(typeof(StringEnumConverter))]
	internal FieldSource ReferenceType
	{
		get
		{
			return referenceType;
		}
		set
		{
			referenceType = value;
		}
	}

	[JsonProperty("Type", Order = 1)]
	internal override string Type
	{
		get
		{
			return type;
		}
		set
		{
			type = value;
		}
	}
}
