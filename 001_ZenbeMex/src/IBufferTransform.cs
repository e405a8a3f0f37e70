/*
 * Pairs Encrypt and Decrypt, each mapping a byte array to a byte array.
 */
#nullable disable
internal interface IBufferTransform
{
  byte[] Encrypt(byte[] data);

  byte[] Decrypt(byte[] data);
}
