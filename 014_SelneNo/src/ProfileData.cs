/*
 * Holds reader state and offsets for Json.NET. Opt-in mode serializes only members marked
 * JsonProperty, private fields included, and this parameterless constructor is used when
 * deserializing. Each member is a field with a getter and setter pair.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ProfileData
{
    [JsonProperty]
    private StreamReaderBase input;

    [JsonProperty]
    private int inputInternal;

    [JsonProperty]
    private string metaData;

    [JsonProperty]
    private long profileOffset;

    [JsonProperty]
    private long tOffset;

    /// <summary>
    /// Starts as four zeros. The getter returns this array itself, so edits through it change this
    /// object, and the setter replaces it without a length check.
    /// </summary>
    [JsonProperty]
    private ulong[] panaBlack = new ulong[4];

    [JsonConstructor]
    public ProfileData()
    {
    }

    public StreamReaderBase GetInput()
    {
        return input;
    }

    public void SetInput(StreamReaderBase value)
    {
        input = value;
    }

    public int GetInputInternal()
    {
        return inputInternal;
    }

    public void SetInputInternal(int value)
    {
        inputInternal = value;
    }

    public string GetMetaData()
    {
        return metaData;
    }

    public void SetMetaData(string value)
    {
        metaData = value;
    }

    public long GetProfileOffset()
    {
        return profileOffset;
    }

    public void SetProfileOffset(long value)
    {
        profileOffset = value;
    }

    public long GetTOffset()
    {
        return tOffset;
    }

    public void SetTOffset(long value)
    {
        tOffset = value;
    }

    public ulong[] GetPanaBlack()
    {
        return panaBlack;
    }

    public void SetPanaBlack(ulong[] value)
    {
        panaBlack = value;
    }
}
