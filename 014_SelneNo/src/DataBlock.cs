/*
 * Keeps text as length-prefixed Unicode bytes and exposes them as a resource. Its first code is
 * the same signature that ContainerFormatReader.IsValidHeader checks, and its third code is the
 * payload size. Writing emits the default resource header followed by the stored bytes unchanged.
 */
using System;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class DataBlock : ResourceBase
{
    [JsonProperty]
    private byte[] data;

    internal DataBlock(System.String text)
    {
        this.SetText(text);
    }

    public System.String GetText() => PsdIoHelpers.ReadSwappedUnicode(this.data);

    public void SetText(System.String text)
    {
        this.data = PsdIoHelpers.EncodeLengthPrefixedUnicode(text);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override System.Int32 GetFirstCode()
    {
        return 943868237;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override System.Int32 GetSecondCode()
    {
        return 1819635305;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override System.Int32 GetThirdCode()
    {
        // With no data set the size is reported as 0, not an error. With a null payload this stays
        // consistent with an empty body.
        var c = 0;
        if (this.data != null)
        {
            c += this.data.Length;
        }

        return c;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override System.Int32 GetFourthCode() => 0;

    internal byte[] GetData() => this.data;

    internal void SetData(byte[] value)
    {
        this.data = value;
    }

    public override void WriteBody(SelneNo.StreamContainer stream, System.Int32 offset)
    {
        // The header goes first, then the encoded bytes as they are, with no extra padding added
        // here.
        this.WriteDefaultHeader(stream);
        stream.Write(this.data);
    }
}
