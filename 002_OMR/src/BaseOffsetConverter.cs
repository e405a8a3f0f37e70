/*
 * Reads JSON into BaseOffset subclasses for Json.NET: the object's "type" property picks the
 * concrete class, then the serializer fills in its other properties. Writing is not supported and
 * throws.
 */
using System;
using Aspose.OMR.Generation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

internal sealed class BaseOffsetConverter : JsonConverter
{

	public override bool CanConvert(Type objectType)
	{
		return typeof(BaseOffset).IsAssignableFrom(objectType);
	}

	public override object ReadJson(JsonReader reader, Type objectType, object exciting,
		JsonSerializer serializer)
	{
		// The whole object is buffered first, so "type" can be read before the target exists; the
		// same token is then read a second time to populate it.
		JObject jObject = JObject.Load(reader);

		BaseOffset target = Create(objectType, jObject);

		serializer.Populate(jObject.CreateReader(), target);
		return target;
	}
	
	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		throw new NotSupportedException();
	}
	private BaseOffset Create(Type objectType, JObject jObject)
	{
		// Only a value equal to "PixelOffset" maps to a class, and the comparison is ordinal and
		// case-sensitive. Any other value throws NotImplementedException.
		string type = jObject["type"].Value<string>();
		
		if (type == nameof(PixelOffset))
		{
			return new PixelOffset();
		}
		
		throw new NotImplementedException("Unsupported offset type: " + type + StringResolver.Lookup(-1098458756));
	}
	
}
