/// <summary>
/// Verifies a whole byte array or a range of one.
/// </summary>
internal interface Verifier2
{
    bool Verify(byte[] data);
    bool Verify(byte[] data, int offset, int length);
}
