/// <summary>
/// Binds a key built from the algorithm and BigMath.cqiz(number, value) to the reader, reads
/// keySize/8 bytes and returns them as a BigNumber2 with sign 1.
/// </summary>
internal static class EncryptionWriter
{
  internal static BigNumber2 WriteEncryptionInfo(string algorithm, IBufferReader reader, int number, BigNumber2 value)
  {
    int keySize = mup.cxha(algorithm);
    KeyInfoReader keyInfo = new KeyInfoReader(new ItemKey2(algorithm), keySize, BigMath.cqiz(number, value));
    reader.Bind((CipherParameters4) keyInfo);
    // keySize is in bits: 256 gives a 32-byte buffer.
    byte[] buffer = new byte[keySize / 8];
    reader.ReadBuffer(buffer, 0, buffer.Length);
    return new BigNumber2(1, buffer);
  }
}
