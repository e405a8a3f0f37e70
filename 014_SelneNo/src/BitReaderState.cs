/*
 * Holds a bit buffer, a count of valid bits and a reset counter behind plain getters and setters.
 * Because serialization is opt-in, exactly these three private fields are written to and read back
 * from JSON.
 */
using System;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class BitReaderState
{
    [JsonProperty]
    private System.UInt32 bitbuf;

    [JsonProperty]
    private System.Int32 vbits;

    [JsonProperty]
    private System.Int32 reset;

    public System.UInt32 GetBitBuffer() => this.bitbuf;

    public void SetBitBuffer(System.UInt32 value)
    {
        this.bitbuf = value;
    }

    public System.Int32 GetValidBits() => this.vbits;

    public void SetValidBits(System.Int32 value)
    {
        this.vbits = value;
    }

    public System.Int32 GetResetCounter() => this.reset;

    public void SetResetCounter(int value)
    {
        this.reset = value;
    }
}
