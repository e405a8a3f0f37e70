/*
 * Holds a BitReaderState and a ColorProfileData behind get/set pairs, and because the class opts
 * in to member serialization, only these two JsonProperty fields go to JSON.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class DrawingState2
{
    [JsonProperty]
    private BitReaderState getbits;

    [JsonProperty]
    private ColorProfileData adhData;

    [JsonConstructor]
    public DrawingState2()
    {
        adhData = new ColorProfileData();
        // Entry 0 of the new lookup table starts at -2; a deserialized adhData value overwrites
        // the whole field after this constructor runs.
        adhData.GetLookupTable()[0] = -2f;
        getbits = new BitReaderState();
    }

    public BitReaderState GetTransform()
    {
        return getbits;
    }

    public void SetTransform(BitReaderState value)
    {
        getbits = value;
    }

    public ColorProfileData GetLayoutData()
    {
        return adhData;
    }

    public void SetLayoutData(ColorProfileData value)
    {
        adhData = value;
    }
}
