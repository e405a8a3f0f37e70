/// <summary>
/// Extends IBufferWriter3 with an open check and byte-array snapshot and restore.
/// </summary>
internal interface IAdvancedBufferWriter : IBufferWriter3
{
    bool IsOpen();

    byte[] Snapshot();

    void Restore(byte[] p0);
}
