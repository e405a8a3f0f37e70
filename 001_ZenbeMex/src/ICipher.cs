/// <summary>
/// Set a key with a direction flag, then encrypt data or check a signature.
/// </summary>
internal interface ICipher
{
    void SetKey(bool forEncryption, ICipherParameters2 parameters);

    byte[] Encrypt(byte[] data);

    bool VerifySignature(byte[] data, byte[] signature);
}
