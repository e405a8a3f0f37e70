/// <summary>
/// Submitted from a packet, provider, encryptor, stream or nothing, and reset or cleared with
/// similar arguments. It reports readiness and closure, and returns a byte snapshot, short samples
/// and an IByteReader.
/// </summary>
internal interface IRequest
{
    void Submit(IPacket packet);

    void Submit();

    void Submit(IResultProvider provider);

    void Submit(ContentEncryptor encryptor);

    bool IsReady();

    byte[] Snapshot();

    void Reset();

    void Submit(System.IO.Stream stream);

    short[] Samples();

    void Clear();

    void Reset(IResultProvider provider);

    void Reset(ContentEncryptor encryptor);

    void Reset(System.IO.Stream stream);

    void Clear(System.IO.Stream stream);

    bool IsClosed();

    IByteReader Stream();
}
