/// <summary>
/// Holds an id, a byte buffer and the EncryptedPayload it belongs to. The buffer reference is
/// stored and returned as given.
/// </summary>
internal sealed class ChunkRecord
{
    private readonly long id;
    private readonly byte[] data;
    private readonly EncryptedPayload owner;

    internal ChunkRecord(long id, byte[] data, EncryptedPayload owner)
    {
        this.id = id;
        this.data = data;
        this.owner = owner;
    }

    internal EncryptedPayload GetOwner()
    {
        return this.owner;
    }

    internal byte[] GetData()
    {
        return this.data;
    }

    internal int GetLengthField()
    {
        // Reads a 32-bit integer at byte offset 4, so data must hold at least eight bytes.
        return ArrayHelper.ReadInt32(this.data, 4);
    }

    internal long GetId()
    {
        return this.id;
    }
}
