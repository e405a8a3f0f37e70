/*
 * Stores a colour overlay header made of six 16-bit values and a one-byte kind, and serializes it
 * as a fixed 20-byte big-endian record. The record starts with a 4-byte length that counts the
 * bytes after it.
 */
using System;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class ColorMaskHeader
{
    [JsonProperty]
    private System.Int16 overlayColorSpace;
    [JsonProperty]
    private System.Int16 alphaMask;
    [JsonProperty]
    private System.Int16 redMask;
    [JsonProperty]
    private System.Int16 greenMask;
    [JsonProperty]
    private System.Int16 blueMask;
    [JsonProperty]
    private System.Int16 opacity;
    [JsonProperty]
    private System.Byte kind;

    /// <summary>
    /// The 13 body bytes (six Int16 values plus the kind byte) are rounded up to a multiple of 4:
    /// 13 % 4 = 1, so 3 is added, giving 16. The result is therefore always 16.
    /// </summary>
    public System.Int32 GetHeaderSize()
    {
        var intValue = 13;
        if ((intValue % 4) != 0)
        {
            intValue += 4 - (intValue % 4);
        }

        return intValue;
    }

    public System.Int16 GetOverlayColorSpace() => this.overlayColorSpace;

    public void SetOverlayColorSpace(System.Int16 value)
    {
        this.overlayColorSpace = value;
    }

    public System.Int16 GetAlphaMask() => this.alphaMask;

    public void SetAlphaMask(System.Int16 value)
    {
        this.alphaMask = value;
    }

    public System.Int16 GetRedMask() => this.redMask;

    public void SetRedMask(System.Int16 value)
    {
        this.redMask = value;
    }

    public System.Int16 GetGreenMask() => this.greenMask;

    public void SetGreenMask(System.Int16 value)
    {
        this.greenMask = value;
    }

    public System.Int16 GetBlueMask() => this.blueMask;

    public void SetBlueMask(System.Int16 value)
    {
        this.blueMask = value;
    }

    public System.Int16 GetOpacity() => this.opacity;

    public void SetOpacity(System.Int16 value)
    {
        this.opacity = value;
    }

    public System.Byte GetKind() => this.kind;

    public void SetKind(System.Byte value)
    {
        this.kind = value;
    }

    internal void WriteTo(SelneNo.StreamContainer stream)
    {
        // The length excludes its own four bytes: 12 bytes of Int16 values plus the 4-byte kind
        // block make 16.
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.GetHeaderSize()));
        // The write order differs from the field order: alpha is written after blue, not second,
        // so readers must expect that order.
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.overlayColorSpace));
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.redMask));
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.greenMask));
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.blueMask));
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.alphaMask));
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.opacity));
        // The kind byte is padded with three zero bytes so the body ends on the 4-byte boundary
        // that GetHeaderSize reports.
        byte[] sequenceData = new byte[4];
        sequenceData[0] = this.kind;
        stream.Write(sequenceData);
    }
}
