/// <summary>
/// Exposes a mode string, setup from a bool and ICipherParameters, and byte-array encrypt and
/// decrypt calls taking two integers.
/// </summary>
internal interface ICipherTransform
{
    string Mode();

    void Setup(bool p0, ICipherParameters p1);

    byte[] Encrypt(byte[] p0, int p1, int p2);

    byte[] Decrypt(byte[] p0, int p1, int p2);
}
