/// <summary>
/// Chunk that carries a raw byte payload under a fixed id. GetSize reports the constructor's second
/// argument, and GetCrc returns the payload length, 0 when no data is set. GetFlags always returns
/// 0. WriteBody writes a header and then the payload bytes. A primary chunk's header uses one of
/// two signature constants, chosen by whether fileVersion equals 2; other chunks write their own
/// header.
/// </summary>
[StringValue]
internal sealed class PayloadChunk : ChunkDescriptor
{
    private readonly int id;
    private readonly int version;
    private byte[] data;

    public PayloadChunk(int id, int linkageVersion)
    {
        this.id = id;
        this.version = linkageVersion;
        ResolveState(linkageVersion);
    }

    public byte[] GetData()
    {
        return data;
    }

    public void SetData(byte[] value)
    {
        data = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetId()
    {
        return this.id;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSize()
    {
        return this.version;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetCrc()
    {
        var length = 0;

        if (data != null)
        {
            length += data.Length;
        }

        return length;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFlags()
    {
        return 0;
    }

    public override void WriteBody(ZenviNor.StreamContainer writer, int fileVersion)
    {
        if (this.IsPrimary())
        {
            this.WriteSignatureHeader(writer, fileVersion);
        }
        else
        {
            this.WriteOwnHeader(writer);
        }

        writer.Write(data);
    }

    private void WriteSignatureHeader(ZenviNor.StreamContainer writer, int fileVersion)
    {
        int signature = fileVersion == 2 ? 0x38423634 : 0x3842494D;
        this.WriteHeader(writer, signature);
    }
}
