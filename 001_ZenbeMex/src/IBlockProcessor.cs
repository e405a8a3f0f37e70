/*
 * Maps one BigNumber to another, or builds one from three byte arrays.
 */
#nullable disable
internal interface IBlockProcessor
{
  BigNumber Transform(BigNumber value);

  BigNumber TransformWithKeys(byte[] first, byte[] second, byte[] third);
}
