/// <summary>
/// Encrypts data and verifies it against expected bytes using FlagHolder settings. It derives
/// IBufferWriter3 results with or without a random source and checks whether flags are valid.
/// </summary>
internal interface IEncryptor
{
    byte[] Encrypt(RandomSource2 random, FlagHolder flags, byte[] data);

    bool Verify(byte[] data, FlagHolder flags, byte[] expected);

    IBufferWriter3 Derive(RandomSource2 random, FlagHolder flags);

    IBufferWriter3 DeriveKey(FlagHolder flags);

    bool IsValid(FlagHolder flags);
}
