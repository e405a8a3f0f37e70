/// <summary>
/// Contract that splits a BigNumber and data into BigNumbers, joins three BigNumbers into bytes,
/// and counts bytes for one BigNumber.
/// </summary>
internal interface IByteEncoder
{
  BigNumber[] SplitFrom(BigNumber value, byte[] data);

  byte[] Join(BigNumber first, BigNumber second, BigNumber third);

  int ByteCount(BigNumber value);
}
