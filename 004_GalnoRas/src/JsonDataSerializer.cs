/*
 * Converts objects to and from JSON with Newtonsoft.Json and builds fresh serializer settings on
 * every call from the properties of a type. Serialize takes that type from the value at run time,
 * while PopulateObject uses the type it is given. Deserialize creates an empty instance and then
 * populates it the same way.
 */
using System;
using System.Reflection;
using GalnoRas.Signature.Domain.Extensions;
using Newtonsoft.Json;

#region DataSerializer

/// <summary>
/// Serializes objects to JSON and populates them from JSON
/// </summary>
internal sealed class JsonDataSerializer : IDataSerializer
{
    /// <summary>
    /// Serialize an object to JSON
    /// </summary>
    public string Serialize(object value)
    {
        // Settings are built from the runtime type, so properties declared on a derived type and
        // their format info are taken into account.
        var settings = this.GetSerializerSettings(value.GetType());
        return JsonConvert.SerializeObject(value, settings);
    }

    public void PopulateObject<T>(T target, Type type, string json)
    {
        var settings = this.GetSerializerSettings(type);
        JsonConvert.PopulateObject(json, target, settings);
    }

    public T Deserialize<T>(string json) where T : class
    {
        // Activator needs a parameterless constructor on T; without one it throws before any JSON
        // is read.
        T obj = (T)Activator.CreateInstance(typeof(T));
        var type = typeof(T);
        this.PopulateObject<T>(obj, type, json);
        return obj;
    }

    private JsonSerializerSettings GetSerializerSettings(Type type)
    {
        // create a custom contract resolver
        var contractResolver = new PropertyIgnoreResolver();

        // iterate over all properties of the type
        foreach (PropertyInfo property in type.GetProperties())
        {
            PropertyFormatInfo info = PropertyFormatInfo.FromProperty(property);
            // A formatted property that is not marked serialized is left out. A formatted,
            // serialized property is written under the name from its format info. An unformatted
            // property keeps Newtonsoft's default handling.
            if (info.GetIsFormatted() && !info.GetSerialized())
            {
                contractResolver.IgnoreProperties(type, new string[] { info.GetPropertyName() });
            }
            else if (info.GetIsFormatted() && info.GetSerialized())
            {
                contractResolver.RenameProperty(type, property.Name, info.GetPropertyName());
            }
        }

        return new JsonSerializerSettings() { ContractResolver = contractResolver };
    }
}
#endregion
