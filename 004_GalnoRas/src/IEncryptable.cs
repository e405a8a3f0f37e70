/// <summary>
/// Encrypt takes a string argument, while Decrypt takes no argument at all.
/// </summary>
internal interface IEncryptable
{
    void Encrypt(string p0);

    void Decrypt();
}
