/*
 * Turns an algorithm's cbad() value into two cipher objects through separate factory calls.
 */
#nullable disable
internal sealed class TokenConverter : Converter
{
  public BlockCipher ConvertToBug(Algorithm algorithm) => Decryptor.azak(algorithm.cbad());

  public BlockCipher3 ConvertToFormula(Algorithm algorithm) => CryptoFactory.byfe(algorithm.cbad());
}
