/*
 * Newtonsoft.Json converter that reads ReferencePointsSettings by loading the JSON object and
 * populating a new instance with the serializer. Writing is not supported and throws.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Dynamic;

internal sealed class ReferencePointsConverter : JsonConverter
{
	public override bool CanConvert(Type objectType)
	{
		return objectType.Equals(typeof(Aspose.OMR.Generation.ReferencePointsSettings));
	}

	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
	{
		JObject jObject = JObject.Load(reader);
		Aspose.OMR.Generation.ReferencePointsSettings referencePointsSettings = new Aspose.OMR.Generation.ReferencePointsSettings();
		// Populate fills the fresh instance, so properties absent from the JSON keep that
		// instance's defaults, and existingValue is ignored.
		serializer.Populate(jObject.CreateReader(), referencePointsSettings);
		return referencePointsSettings;
	}

	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		throw new NotSupportedException();
	}
}
