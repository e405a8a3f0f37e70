/*
 * Halftone resource record that reports a data size of 72, serializes only HalftoneData to JSON
 * and writes those bytes unchanged as its content.
 */
using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// Halftone resource record.
/// </summary>
[JsonObject(MemberSerialization = MemberSerialization.OptIn)]
[Tag]
internal sealed class HalftoneRecord : PsdResource
{
    private byte[] m_halftoneData;

    [JsonConstructor]
    public HalftoneRecord()
    {
        // Runs for both direct creation and Json.NET construction, so every instance gets id 1013.
        SetId(1013);
    }

    public override int GetDataSize()
    {
        return 72;
    }

    public override int __nfa74e152abbf41e67f20c2b3()
    {
        return 5;
    }

    [JsonProperty]
    public byte[] HalftoneData { get => m_halftoneData; set => m_halftoneData = value; }

    protected override void WriteContent(StreamContainer streamContainer)
    {
        streamContainer.Write(HalftoneData);
    }
}
