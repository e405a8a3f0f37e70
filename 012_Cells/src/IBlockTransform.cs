/// <summary>
/// BlockCipher extended with Encrypt and Decrypt over an array range, each returning an int.
/// </summary>
internal interface IBlockTransform : BlockCipher
{
    int Encrypt(byte[] data, int offset, int length);
    int Decrypt(byte[] data, int offset, int length);
}
