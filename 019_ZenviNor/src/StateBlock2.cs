using System;

using ZenviNor.ImageOptions;

/// <summary>
/// Holds five unsigned scalars, codec info, an array of dimension headers and a byte payload with
/// its length; CopyState copies one instance into another.
/// </summary>
internal sealed class StateBlock2
{
    private uint alpha;
    private uint beta;
    private uint gamma;
    private uint delta;
    private uint epsilon;
    private CodecInfo info;
    private DimensionHeader[] segments;
    private byte[] payload;
    private uint payloadLength;
    public uint GetAlpha() => alpha;
    public void SetAlpha(uint value) => this.alpha = value;
    public uint GetBeta() => beta;
    public void SetBeta(uint value) => this.beta = value;
    public uint GetGamma() => gamma;
    public void SetGamma(uint value) => this.gamma = value;
    public uint GetDelta() => delta;
    public void SetDelta(uint value) => this.delta = value;
    public uint GetEpsilon() => epsilon;
    public void SetEpsilon(uint value) => this.epsilon = value;
    public CodecInfo GetInfo() => info;
    public void SetInfo(CodecInfo value) => this.info = value;
    public DimensionHeader[] GetSegments() => segments;
    public void SetSegments(DimensionHeader[] value) => this.segments = value;
    public byte[] GetPayload() => payload;
    public void SetPayload(byte[] value) => this.payload = value;
    public uint GetPayloadLength() => payloadLength;
    public void SetPayloadLength(uint value) => this.payloadLength = value;
    /// <summary>
    /// The payload is copied into a fresh array of payloadLength bytes, so the source payload must
    /// hold at least that many, and a length of 0 leaves the destination payload null. The info
    /// value is assigned as is.
    /// </summary>
    public static void CopyState(StateBlock2 source, StateBlock2 destination)
    {
        destination.SetAlpha(source.GetAlpha());
        destination.SetBeta(source.GetBeta());
        destination.SetGamma(source.GetGamma());
        destination.SetDelta(source.GetDelta());
        destination.SetEpsilon(source.GetEpsilon());
        // Segments are not copied: the destination gets a new array whose length is the copied
        // epsilon, holding only default entries.
        destination.SetSegments(new DimensionHeader[destination.GetEpsilon()]);
        destination.SetInfo(source.GetInfo());
        destination.SetPayloadLength(source.GetPayloadLength());

        if (destination.GetPayloadLength() > 0)
        {
            destination.SetPayload(new byte[destination.GetPayloadLength()]);
            Array.Copy(source.GetPayload(), destination.GetPayload(), destination.GetPayloadLength());
        }
        else
        {
            destination.SetPayload(null);
        }
    }
}
