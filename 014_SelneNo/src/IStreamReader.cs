/// <summary>
/// Reads bytes into a caller's buffer and exposes its own buffer, position, per-index offsets,
/// names and entry checks.
/// </summary>
internal interface IStreamReader : IIndexReader
{
    int Read(byte[] buffer, int offset, int count);
    byte[] GetBuffer();
    int GetPosition();
    long GetOffset(int index);
    bool TryGetName(int index, out string name);
    bool HasEntry(int index);
}
