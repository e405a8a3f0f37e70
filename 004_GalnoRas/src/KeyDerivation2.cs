using System;

internal sealed class KeyDerivation2 : MqvAgreement
{
	private readonly string algorithm;

	private readonly BlockSource kdf;

	public KeyDerivation2(string A_0, BlockSource A_1)
	{
		if (A_0 == null)
		{
			throw new ArgumentNullException("algorithm");
		}
		if (A_1 == null)
		{
			throw new ArgumentNullException("kdf");
		}
		algorithm = A_0;
		kdf = A_1;
	}

	/// <summary>
	/// The agreed secret is padded to the curve's field byte length and fed with the algorithm OID
	/// to the KDF. A 256-bit key size yields 32 bytes, read as a positive number.
	/// </summary>
	public override BigNumber Resolve(ICipherParameters A_0)
	{
		BigNumber secret = base.Resolve(A_0);
		int num = KeySizeLookup.GetKeySize(algorithm);
		KeyedPayload payload = new KeyedPayload(new ObjectIdentifier(algorithm), num, EncodeSecret(secret));
		kdf.Initialize(payload);
		byte[] array = new byte[num / 8];
		kdf.FillKeyStream(array, 0, array.Length);
		return new BigNumber(1, array);
	}

	private byte[] EncodeSecret(BigNumber a)
	{
		int num = IntegerEncoder.GetByteLength(agreementKey.GetParameters().GetDomainParameters().GetCurve().GetFieldSize());
		return IntegerEncoder.ToFixedLengthBytes(a, num);
	}
}
