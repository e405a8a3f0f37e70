/// <summary>
/// Turns an Algorithm into either a BlockCipher or a BlockCipher3.
/// </summary>
internal interface Converter
{
    BlockCipher ConvertToBug(Algorithm algorithm);
    BlockCipher3 ConvertToFormula(Algorithm algorithm);
}
