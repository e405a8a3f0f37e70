/// <summary>
/// Cipher contract set up through Initialize with a bool and ICipherParameters; Process takes two
/// byte arrays, each with an int, and returns an int.
/// </summary>
internal interface ICipher
{
    string Algorithm();

    void Initialize(bool p0, ICipherParameters p1);

    int BlockSize();

    bool IsReusable();

    int Process(byte[] p0, int p1, byte[] p2, int p3);

    void Reset();
}
