/// <summary>
/// Keeps the KeyBlock given to Target and passes each WriteChunk to its Verify, so Target must run
/// first. A non-KeyBlock parameter makes the cast throw.
/// </summary>
internal sealed class EncodedWriter : EntryWriterBase
{
    private KeyBlock key;

    public void Target(CipherParameters parameters)
    {
        key = (KeyBlock)parameters;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int Kind()
    {
        return KeyBlock.DataSize;
    }

    public void WriteChunk(CipherParameters parameters, byte[] buffer, int offset)
    {
        key.Verify((FixedRecord)parameters, buffer, offset);
    }
}
