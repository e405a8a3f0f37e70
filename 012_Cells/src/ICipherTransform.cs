/// <summary>
/// Cipher step with a label, setup by direction and parameters, an offset, a count and a range
/// transform.
/// </summary>
internal interface ICipherTransform
{
    string Label();
    void Apply(bool forEncryption, CipherParameters parameters);
    int Offset();
    int Count();
    byte[] Transform(byte[] data, int offset, int length);
}
