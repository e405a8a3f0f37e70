/// <summary>
/// Handshake settings that pass the given private and public keys through ByteUtil.Clone before
/// storing them. It offers a single cipher suite, 49182, and GetExtensions adds identity data
/// written from the private key into the base extensions. ReadKeyExchange maps the selected suite
/// to a key exchange algorithm. Only values 21 to 23 get a RecordInstance built from the agreement,
/// supportedGroups and both keys; any other value throws ProtocolException2(80).
/// GetCertificateRequest always throws the same error.
/// </summary>
internal sealed class EncryptedSessionFactory : ResultSourceBase
{
	protected AgreementParameters agreement;

	protected byte[] privateKey;

	protected byte[] publicKey;

	public EncryptedSessionFactory(ListOwner handshakeHash, AgreementParameters ecAgreeClient, byte[] privateKey, byte[] publicKey) : base(handshakeHash)
	{
		this.agreement = ecAgreeClient;
		this.privateKey = ByteUtil.Clone(privateKey);
		this.publicKey = ByteUtil.Clone(publicKey);
	}

	protected bool IsLegacyAllowed()
	{
		return false;
	}

	public override int[] GetCipherSuites()
	{
		return new int[]
		{
			49182
		};
	}

	public override System.Collections.IDictionary GetExtensions()
	{
		System.Collections.IDictionary dictionary = DictionaryCodec.DictionaryOrEmpty(base.GetExtensions());
		BigNumberIO.WriteIdentity(dictionary, this.privateKey);
		return dictionary;
	}

	public override void SetExtensions(System.Collections.IDictionary extensions)
	{
		if (!StreamIO.HasExtension(extensions, 12, 47) && this.IsLegacyAllowed())
		{
			throw new ProtocolException2(47);
		}
		base.SetExtensions(extensions);
	}

	public override IDocumentSerializer ReadKeyExchange()
	{
		int num = StreamIO.GetKeyExchangeAlgorithm(this.selectedCipherSuite);
		if (num >= 21 && num <= 23)
		{
			return this.CreateKeyExchange(num);
		}
		throw new ProtocolException2(80);
	}

	public override IStreamSource2 GetCertificateRequest()
	{
		throw new ProtocolException2(80);
	}

	protected IDocumentSerializer CreateKeyExchange(int algorithm)
	{
		return new RecordInstance(algorithm, this.supportedGroups, this.agreement, this.privateKey, this.publicKey);
	}
}
