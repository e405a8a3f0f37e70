/*
 * Holds a named JSON object as a string-to-object map. ReadProperty stores each value read for a
 * key, and WriteProperties writes every pair back in dictionary enumeration order.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.GLB.IO;

internal sealed class JsonObject : JsonSerializable
{

    #region Fields

    private readonly string name;
    /// <summary>
    /// A repeated key overwrites the earlier value, so only the last one read is kept.
    /// </summary>
    private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

    #endregion

    public JsonObject(string name)
    {
        this.name = name;
    }

    #region Properties

    public string GetName()
    {
        return this.name;
    }

    /// <summary>
    /// Returns the live dictionary, so properties read later appear in it.
    /// </summary>
    public IReadOnlyDictionary<string, object> GetProperties()
    {
        return this.properties;
    }

    #endregion

    #region Overrides

    internal override void ReadProperty(string jsonKey, ref JsonReader jsonReader)
    {
        jsonReader.Read();
        this.properties[jsonKey] = JsonSerializable.ReadValue(ref jsonReader);
    }

    internal override void WriteProperties(ValueWriter5 writer)
    {
        foreach (var kvp in this.properties)
        {
            JsonSerializable.WriteProperty(writer, kvp.Key, kvp.Value);
        }
    }
    #endregion
}
