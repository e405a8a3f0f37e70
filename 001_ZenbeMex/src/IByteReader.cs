/// <summary>
/// Reads bytes into caller buffers or as whole arrays, returns nested readers chosen by kind, name
/// or source reader, and reports position and remaining data.
/// </summary>
internal interface IByteReader
{
    byte[] ReadInto(int kind, byte[] buffer, int offset, int count);

    IByteReader ReadNamed(int kind, string name, byte[] buffer, int offset);

    void Reset();

    byte[] ReadWith(IByteTransform2 transform);

    byte[] ReadAll();

    IByteReader ReadChunk(int kind, byte[] buffer, int offset);

    IByteReader ReadFrom(int kind, IByteReader source);

    bool HasData();

    int GetPosition();
}
