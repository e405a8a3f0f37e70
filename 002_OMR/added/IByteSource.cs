using System.IO;

/// <summary>
/// A readable byte source that ExtendedBinaryReader reads from, seekable or not.
/// </summary>
internal interface IByteSource
{
    bool CanRead();

    bool CanSeek();

    long GetPosition();

    void SetPosition(long position);

    long Seek(long offset, SeekOrigin origin);

    int ReadByte();

    int Read(byte[] buffer, int offset, int count);

    void Close();
}
