/// <summary>
/// Configured with a direction and cipher parameters, it transforms bytes with or without a key.
/// </summary>
internal interface IEncryptor {
    void Configure(bool forEncryption, ICipherParameters parameters);
    byte[] Transform(byte[] data);
    bool TransformWithKey(byte[] data, byte[] key);
}
