/*
 * Holds an offset, a byte table and a 12-bit short table as Json.NET properties.
 */
using Newtonsoft.Json;

internal struct LookupTable
{
    [JsonProperty]
    public int SampleRangeLimitOffset { get; set; }

    [JsonProperty]
    public byte[] Table { get; set; }

    [JsonProperty]
    public short[] Table12Bit { get; set; }
}
