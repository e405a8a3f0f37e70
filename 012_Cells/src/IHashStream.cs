/// <summary>
/// Contract with an int GetHash, a byte-array Update and a salt-based int Verify.
/// </summary>
internal interface IHashStream
{
    int GetHash();

    int Verify(byte[] keysalt, byte[] verifyingSalt, bool checkKey);

    void Update(byte[] data);
}
