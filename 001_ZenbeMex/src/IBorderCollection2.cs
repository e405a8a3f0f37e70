/// <summary>
/// Contract that is initialized from BigNumber inputs and then hands out BigNumber keys.
/// </summary>
internal interface IBorderCollection2
{
  bool IsReadOnly();

  void Initialize(BigNumber modulus, RandomSource3 random);

  void InitializeFromBytes(BigNumber first, BigNumber second, byte[] data);

  BigNumber NextKey();
}
