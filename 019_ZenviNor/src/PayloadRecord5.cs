/// <summary>
/// Reads the header payload. A 32-bit length stored at offset 16 must fit within the bytes after
/// offset 20. Those bytes are copied out and become the bit stream, and block records are not read.
/// </summary>
internal sealed class PayloadRecord5 : CadHeaderWriter
{
    protected override void ReadBlockRecords()
    {
    }

    protected override void ReadHeaderBody()
    {
        byte[] headerData = this.GetHeaderData();
        var length = ByteConverter.ReadInt32At(headerData, 16);
        if (length < 0 || length > headerData.Length - 20)
        {
            throw new System.ArgumentException("Header payload length is out of range.");
        }

        byte[] buffer = new byte[length];
        System.Array.Copy(headerData, 20, buffer, 0, length);

        this.SetStream(ByteConverter.BitVectorFromBytes(buffer, 0));
    }
}
