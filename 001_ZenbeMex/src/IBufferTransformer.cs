/// <summary>
/// Two void operations that apply encryption or decryption to a byte array.
/// </summary>
internal interface IBufferTransformer {
    void Encrypt(byte[] data);
    void Decrypt(byte[] data);
}
