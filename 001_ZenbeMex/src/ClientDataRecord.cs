/// <summary>
/// A record of kind ClientData that holds one int. ReadFields loads it with ReadInt32, WriteFields
/// hands it to the writer's etbe, and the two accessors get or replace it.
/// </summary>
internal sealed class ClientDataRecord : RecordBase2
{
    private int value;
    internal ClientDataRecord() : base(ClientDataKind.ClientData, 0)
    {
    }
    protected override void ReadFields(System.IO.BinaryReader reader)
    {
        this.value = reader.ReadInt32();
    }
    protected override void WriteFields(RecordWriter6 writer)
    {
        writer.etbe(this.value);
    }
    internal int GetStoredValue()
    {
        return this.value;
    }
    internal void SetStoredValue(int newValue)
    {
        this.value = newValue;
    }
}
