/*
 * Checks a signature against data using the stored modulus and exponent. The signature's leading
 * zero bytes are trimmed, it is transformed by a ModularCipher, and the result is padded to the
 * key length in bytes. That result and a digest of the data then pass through kav and rq helpers,
 * which record outcomes in the shared cvv state.
 */
using System;
using System.IO;

internal sealed partial class SignatureVerifier2
{
	private cvv state;

	private byte[] modulus;

	private byte[] exponent;

	internal SignatureVerifier2(byte[] modulus, byte[] exponent, cvv state)
	{
		this.modulus = modulus;
		this.exponent = exponent;
		this.state = state;
	}

	internal void Verify(byte[] data, byte[] signature)
	{
		Verify(modulus, exponent, data, signature);
	}

	private void Verify(byte[] modulus, byte[] exponent, byte[] data, byte[] signature)
	{
		byte[] decrypted;
		// A length mismatch only sets state.ajax to 1; verification still continues.
		if (signature.Length != modulus.Length)
		{
			state.ajax = 1;
		}
		byte[] trimmed = ByteArrayUtilities.TrimLeadingZeroBytes(signature);
		ModularCipher cipher = new ModularCipher(modulus, exponent);
		decrypted = ByteArrayUtilities.TransformBytes(cipher, trimmed);
		// aeti() >> 3 converts bits to bytes, so a 2048-bit key pads the result to 256 bytes.
		byte[] padded = ByteArrayUtilities.PadLeadingZeroBytes(decrypted, cipher.GetFirstKey().aeti() >> 3);
		byte[] digest = bsqc(data, padded.Length);
		kav context = new kav(decrypted);
		context.cbxj(trimmed.Length, digest.Length, false);
		MemoryStream sourceStream = new MemoryStream();
		sourceStream.Write(decrypted, 0, decrypted.Length);
		context.cbxj(sourceStream, digest, trimmed.Length, state);
		if (context.cbxj())
		{
			// Writing indexes 0 and 1 requires the trimmed signature to have at least two bytes.
			trimmed[0] = 0;
			trimmed[1] = 17;
		}
		rq checker = new rq(context, padded, true, context.cbxj());
		int[] buffer = new int[decrypted.Length];
		Array.Copy(decrypted, 0, buffer, 0, decrypted.Length);
		checker.otf(buffer, context);
		checker.otf((string)null, true, state);
		checker.otf(true, state);
		context.cbxj(true);
		checker.otf(StringPool.Lookup(-187701797), false, state);
		checker.otf(decrypted, StringPool.Lookup(-187701840));
	}
}
