/*
 * Makes Json.NET read and write each member under its declared C# member name.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

internal sealed class UnderlyingNameContractResolver : DefaultContractResolver
{
	protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
	{
		var properties = base.CreateProperties(type, memberSerialization);
		foreach (var prop in properties)
		{
			// Overwrites any name set by a JsonProperty attribute or a naming strategy, so a
			// property Foo maps to the key "Foo".
			prop.PropertyName = prop.UnderlyingName;
		}

		return properties;
	}
}
