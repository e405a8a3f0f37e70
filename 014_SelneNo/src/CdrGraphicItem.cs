/*
 * JSON-serializable graphic object that adds only an Index, which defaults to -1.
 */
using SelneNo.FileFormats.Cdr.Objects;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
sealed class CdrGraphicItem : CdrGraphicObject
{
    [JsonProperty]
    public int Index { get; set; } = -1;
}
