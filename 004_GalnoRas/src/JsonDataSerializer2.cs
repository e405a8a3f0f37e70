using GalnoRas.Signature.Domain.Extensions;
using Newtonsoft.Json;

/// <summary>
/// JSON Serializer
/// </summary>
internal sealed class JsonDataSerializer2 : IDataSerializer
{
    /// <summary>
    /// Serialize object
    /// </summary>
    /// <param name="obj">Object</param>
    /// <returns>Serialized object</returns>
    public string Serialize(object obj)
    {
        // Uses default settings, without the contract resolver that Populate applies.
        return JsonConvert.SerializeObject(obj);
    }

    /// <summary>
    /// Populate object from json
    /// </summary>
    /// <typeparam name="T">Object type</typeparam>
    /// <param name="obj">Object to populate</param>
    /// <param name="type">Object type</param>
    /// <param name="data">JSON data</param>
    public void Populate<T>(T obj, System.Type type, string data)
    {
        // PopulateObject writes onto the existing instance. Members missing from the JSON keep
        // their current values.
        var settings = new JsonSerializerSettings { ContractResolver = new UnderlyingNameContractResolver() };
        JsonConvert.PopulateObject(data, obj, settings);
    }

    /// <summary>
    /// Deserialize object from json
    /// </summary>
    /// <typeparam name="T">Object type</typeparam>
    /// <param name="data">JSON data</param>
    /// <returns>Deserialized object</returns>
    public T Deserialize<T>(string data) where T: class
    {
        // T needs a public parameterless constructor, otherwise Activator throws.
        var obj = (T)System.Activator.CreateInstance(typeof(T));
        var type = typeof(T);
        Populate(obj, type, data);
        return obj;
    }
}
