/// <summary>
/// Initialized from a modulus with randomness, or with exponent and data, then unpacked.
/// </summary>
internal interface IStreamPacker
{
    bool IsInitialized();

    void Initialize(BigNumber2 modulus, RandomSource random);

    void Initialize(BigNumber2 modulus, BigNumber2 exponent, byte[] data);

    BigNumber2 Unpack();
}
