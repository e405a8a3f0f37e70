/*
 * Holds two version numbers and two level values as private integer fields, each read and written
 * only through its own getter and setter, and serialized by Json.NET.
 */
using Newtonsoft.Json;

/// <summary>
/// Opt-in mode writes only the members marked JsonProperty, so all four private fields are included
/// and nothing else on the class is.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class CanonColorData
{
    [JsonProperty]
    private int canonColorDataVer;
    [JsonProperty]
    private int canonColorDataSubVer;
    [JsonProperty]
    private int specularWhiteLevel;
    [JsonProperty]
    private int averageBlackLevel;

    public int GetCanonColorDataVer()
    {
        return canonColorDataVer;
    }

    public void SetCanonColorDataVer(int value)
    {
        canonColorDataVer = value;
    }

    public int GetCanonColorDataSubVer()
    {
        return canonColorDataSubVer;
    }

    public void SetCanonColorDataSubVer(int value)
    {
        canonColorDataSubVer = value;
    }

    public int GetSpecularWhiteLevel()
    {
        return specularWhiteLevel;
    }

    public void SetSpecularWhiteLevel(int value)
    {
        specularWhiteLevel = value;
    }

    public int GetAverageBlackLevel()
    {
        return averageBlackLevel;
    }

    public void SetAverageBlackLevel(int value)
    {
        averageBlackLevel = value;
    }
}
