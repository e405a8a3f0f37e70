using System;

/// <summary>
/// This is raw RSA with no padding. The direction decides which side of a block may use the full
/// modulus byte length.
/// </summary>
internal sealed class RsaEngine
{
   private RsaPublicKey key;
   private bool forSigning;
   private int size;

   public void Init(bool forSigning, ICipherParameters parameters)
   {
      if (parameters is RandomPair)
      {
         parameters = ((RandomPair)parameters).GetPrimaryRandom();
      }

      if (!(parameters is RsaPublicKey))
         throw new InvalidKeyException2("Not an RSA key");

      this.key = (RsaPublicKey)parameters;
      this.forSigning = forSigning;
      // Block sizes derive from the modulus bit length. With 2048 bits, the full size is
      // (2048+7)/8 = 256 bytes and the reduced size is (2048-1)/8 = 255 bytes, which always fits
      // below the modulus.
      this.size = key.GetModulus().GetBitLength();
   }

   public int GetInputBlockSize()
   {
      if (forSigning)
      {
         return (size - 1) / 8;
      }
      else
      {
         return (size + 7) / 8;
      }
   }

   public int GetOutputBlockSize()
   {
      if (forSigning)
      {
         return (size + 7) / 8;
      }
      else
      {
         return (size - 1) / 8;
      }
   }

   public BigNumber ConvertInput(byte[] input, int offset, int length)
   {
      int maxLength = (size + 7) / 8;

      // The length check alone is not enough. A full-length input can still be numerically at or
      // above the modulus, so the value is compared as well.
      if (length > maxLength)
         throw new DataLengthException("input too large for RSA cipher.");

      var output = new BigNumber(1, input, offset, length);

      if (output.CompareTo(key.GetModulus()) >= 0)
      {
         throw new DataLengthException("input too large for RSA cipher.");
      }

      return output;
   }

   public byte[] QuavaLioutput(BigNumber output)
   {
      byte[] source = output.ToByteArrayUnsigned();

      if (forSigning)
      {
         // we have to add padding to the output - so whatever we 
         // produce is always GetOutputBlockSize() long.

         int length = GetOutputBlockSize();

         // A shorter result is right-aligned in a zero-filled block. For example, 254 bytes go
         // into a 256-byte block starting at offset 2.
         if (source.Length < length) // pad with zeroes
         {
            var temp = new byte[length];

            source.CopyTo(temp, temp.Length - source.Length);
            source = temp;
         }
      }

      return source;
   }

   public BigNumber ProcessBlock(BigNumber input)
   {
      // With the CRT factors, two half-size exponentiations replace one full-size one and give the
      // same result.
      if (key is RsaCrtPrivateKey)
      {
         //
         // we have the extra factors, use the Chinese Remainder Theorem
         //

         var crtKey = (RsaCrtPrivateKey)key;

         var p = crtKey.GetP();
         var q = crtKey.GetQ();
         var dP = crtKey.GetDP();
         var dQ = crtKey.GetDQ();
         var qInv = crtKey.GetQInv();

         BigNumber mP, mQ, h, m;

         // mP = ((input mod p) ^ dP)) mod p
         mP = (input.Remainder(p)).ModPow(dP, p);
         // mQ = ((input mod q) ^ dQ)) mod q
         mQ = (input.Remainder(q)).ModPow(dQ, q);

         // h = qInv * (mP - mQ) mod p
         h = mP.Subtract(mQ);
         h = h.Multiply(qInv);
         // h must lie in [0, p) even when mP - mQ is negative, so that h * q + mQ stays below the
         // modulus.
         h = h.Mod(p);

         // m = h * q + mQ
         m = h.Multiply(q);
         m = m.Add(mQ);

         return m;
      }
      else
      {
         return input.ModPow(
             key.GetExponent(),
             key.GetModulus());
      }
   }
}
