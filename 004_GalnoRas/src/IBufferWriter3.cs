/// <summary>
/// Named byte processor: initialised with a flag and ICipherParameters, updated with single bytes
/// or ranges, then read, verified and closed.
/// </summary>
internal interface IBufferWriter3
{
    string AlgorithmName();

    void Initialize(bool p0, ICipherParameters p1);

    void Update(byte p0);

    void Update(byte[] p0, int p1, int p2);

    byte[] Buffer();

    bool VerifyBytes(byte[] p0);

    void Close();
}
