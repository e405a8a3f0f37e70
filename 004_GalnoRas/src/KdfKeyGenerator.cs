/*
 * Derives key material from a secret produced by the base resolver. The secret is encoded as
 * fixed-length unsigned bytes and given to the KDF with the algorithm identifier and key size, and
 * the KDF output becomes the returned number.
 */
using System;

internal sealed class KdfKeyGenerator : StyleResolver
{
    
    public KdfKeyGenerator(string algorithm, BlockSource kdf) {
      if (algorithm == null) {
        throw new System.ArgumentNullException("algorithm");
      }
      if (kdf == null) {
        throw new System.ArgumentNullException("kdf");
      }
      this.algorithm = algorithm;
      this.kdf = kdf;
    }

    
    public override BigNumber Resolve(ICipherParameters parameters) {
      BigNumber secret = base.Resolve(parameters);
      int bitLength = KeySizeTable.GetKeySize(this.algorithm);
      KeyedPayload kdfParameters = new KeyedPayload(new ObjectIdentifier(this.algorithm), bitLength, this.ToSecretBytes(secret));
      this.kdf.Initialize((BinaryPayloadBase) kdfParameters);
      // Integer division turns bits into bytes, e.g. a 256-bit key gives a 32-byte buffer.
      byte[] encryptedBytes = new byte[bitLength / 8];
      this.kdf.FillKeyStream(encryptedBytes, 0, encryptedBytes.Length);
      return new BigNumber(1, encryptedBytes);
    }

    
    private byte[] ToSecretBytes(BigNumber secret) {
      // The length comes from the default curve's field size, not from the size of the secret
      // itself.
      int length = BigIntegerUtilities.GetByteLength(CurveRegistry.GetDefault().GetCurve().GetFieldSize());
      return BigIntegerUtilities.ToUnsignedBytes(secret, length);
    }

    private readonly string algorithm;
    private readonly BlockSource kdf;
}
