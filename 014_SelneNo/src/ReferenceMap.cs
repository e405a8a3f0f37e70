/*
 * Maps arrays to their slices and dictionaries to dictionaries in two maps that are serialized
 * through Json.NET. Opt-in serialization limits the output to the two marked properties; the
 * JsonProperty attribute lets Json.NET still use their private setters.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ReferenceMap
{
    private Dictionary<ArrayValue, ArraySlice2<object>> arrays;
    private Dictionary<PropertyDictionary, PropertyDictionary> dictionaries;

    /// <summary>
    /// Creates both maps so they are non-null even when the JSON omits them.
    /// </summary>
    [JsonConstructor]
    public ReferenceMap()
    {
        this.Arrays = new Dictionary<ArrayValue, ArraySlice2<object>>();
        this.Dictionaries = new Dictionary<PropertyDictionary, PropertyDictionary>();
    }

    [JsonProperty]
    public Dictionary<ArrayValue, ArraySlice2<object>> Arrays
    {
        get
        {
            return this.arrays;
        }
        private set
        {
            arrays = value;
        }
    }

    [JsonProperty]
    public Dictionary<PropertyDictionary, PropertyDictionary> Dictionaries
    {
        get
        {
            return this.dictionaries;
        }
        private set
        {
            dictionaries = value;
        }
    }
}
