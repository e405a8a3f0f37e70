/*
 * Signs or verifies data by writing bytes into a digest and passing the final hash to the signer,
 * with the two signature numbers packed into a fixed-size array. Initialize must come first. It
 * requires a private key for signing and a non-private key for verifying, resets the digest, and
 * initializes the signer with the parameters as given. Each number takes componentLength bytes,
 * the value from digest.Offset(), which also sizes the hash buffer. A digest reporting 32
 * therefore gives a 64-byte signature.
 */
using System;

internal sealed class SignatureCodec : IStreamBuffer2
{
	private readonly ByteWriter3 digest;
	private readonly ITokenRegistry signer;
	private readonly int signatureLength;
	private int componentLength;
	private bool forSigning;

	public SignatureCodec(ITokenRegistry signer, ByteWriter3 digest)
	{
		this.signer = signer;
		this.digest = digest;
		componentLength = digest.Offset();
		signatureLength = componentLength * 2;
	}

	public string DisplayName()
	{
		return digest.Text() + StringTable.GetString(1246072002) + signer.CurveName();
	}

	public void Initialize(bool forSigning, ICipherParameters2 parameters)
	{
		this.forSigning = forSigning;

		WrappedSource wrapped = parameters as WrappedSource;
		AsymmetricKey key;
		// A wrapped source is unwrapped only for the key check; the signer still receives the
		// wrapper.
		if (wrapped != null)
			key = (AsymmetricKey)wrapped.GetInnerSource();
		else
			key = (AsymmetricKey)parameters;

		if (forSigning && !key.IsPrivate())
			throw new DocumentException3(StringTable.GetString(1246142940));
		if (!forSigning && key.IsPrivate())
			throw new DocumentException3(StringTable.GetString(1246142896));

		Reset();
		signer.Initialize(forSigning, parameters);
	}

	public void Write(byte value)
	{
		digest.WriteByte(value);
	}

	public void Write(byte[] buffer, int offset, int count)
	{
		digest.Write(buffer, offset, count);
	}

	public int GetLength()
	{
		return signatureLength;
	}

	public byte[] ReadAll()
	{
		if (!forSigning)
			throw new InvalidOperationException(StringTable.GetString(1246143557));

		byte[] hash = new byte[digest.Offset()];
		digest.ReadBlock(hash, 0);

		try
		{
			BigNumber2[] components = signer.Encrypt(hash);
			byte[] signature = new byte[signatureLength];
			byte[] r = components[0].ToUnsignedByteArray();
			byte[] s = components[1].ToUnsignedByteArray();
			// Each number is right-aligned in its half, so a shorter value keeps leading zero
			// bytes. s fills the first half and r the second. With componentLength 32, a 31-byte s
			// starts at index 1 and a 32-byte r starts at index 32.
			s.CopyTo(signature, componentLength - s.Length);
			r.CopyTo(signature, signatureLength - r.Length);
			return signature;
		}
		catch (Exception ex)
		{
			// Any signing failure is rethrown as CalcException with the same message.
			throw new CalcException(ex.Message, ex);
		}
	}

	public bool Verify(byte[] signature)
	{
		if (forSigning)
			throw new InvalidOperationException(StringTable.GetString(1246141432));

		byte[] hash = new byte[digest.Offset()];
		digest.ReadBlock(hash, 0);

		BigNumber2 r, s;
		try
		{
			// r is read from the second half and s from the first, matching the layout ReadAll
			// writes.
			r = new BigNumber2(1, signature, componentLength, componentLength);
			s = new BigNumber2(1, signature, 0, componentLength);
		}
		catch (Exception ex)
		{
			throw new CalcException(StringTable.GetString(1246141377), ex);
		}

		return signer.Verify(hash, r, s);
	}

	public void Reset()
	{
		digest.Close();
	}
}
