/// <summary>
/// Declares byte and text stream contracts, several of which take ICipherParameters through Attach
/// or Write, plus two value readers that turn byte arrays into an IChunkReader. IStreamChunk and
/// IBufferStream declare the same four members, so one class can satisfy both.
/// </summary>
internal interface IStreamBuffer
{
    string ReadString();
    void Write(bool encrypt, ICipherParameters parameters);
    void WriteByte(byte value);
    void WriteBytes(byte[] buffer, int offset, int count);
    int GetLength();
    byte[] ToArray();
    bool TryWriteBytes(byte[] buffer);
    void Flush();
}

internal interface IValueReader
{
    object GetValue();
    IChunkReader Decode(byte[] data);
}

internal interface IStreamChunk
{
    void Attach(ICipherParameters parameters);
    int GetPosition();
    int GetLength();
    /// <summary>
    /// Input and output each carry their own offset and count, so the two spans can differ in
    /// length.
    /// </summary>
    void Copy(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset, int outputCount);
}

internal interface IValueFactory
{
    object GetValue();
    IChunkReader ReadFrom(byte[] data, int offset, int count);
}

internal interface IBufferStream
{
    void Attach(ICipherParameters parameters);
    int GetPosition();
    int GetLength();
    void Copy(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset, int outputCount);
}

internal interface ITextStream
{
    void Attach(ICipherParameters parameters);
    string ReadText();
    int GetPosition();
    void WriteByte(byte value);
    void WriteBytes(byte[] buffer, int offset, int count);
    int ReadBytes(byte[] buffer, int offset);
    void Flush();
}
