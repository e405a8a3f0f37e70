/*
 * Holds a disposal method number and a transparent-color flag; opt-in mode makes Newtonsoft.Json
 * serialize only these two marked private fields.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class SerializedState
{
    [JsonProperty]
    private int _disposalMethod;
    [JsonProperty]
    private bool _hasTransparentColor;

    public SerializedState(int disposalMethod, bool hasTransparentColor)
    {
        _disposalMethod = disposalMethod;
        _hasTransparentColor = hasTransparentColor;
    }
}
