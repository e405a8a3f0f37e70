/*
 * Dictionary item holding a single serialized integer Value, with no range check or other
 * behavior.
 */
using SelneNo.FileFormats.Cdr.Objects.StyleProperties;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects;

[JsonObject(MemberSerialization.OptIn)]
public class CdrSpread: CdrDictionaryItem
{
    private int _value;

    [JsonProperty]
    public int Value
    {
        get => this._value;
        set => this._value = value;
    }
}
