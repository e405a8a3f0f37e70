/*
 * Encrypts one content key for several recipient certificates by key agreement. Callers set the
 * agreement and wrap identifiers, the certificates and the sender's key pair before OpenStream.
 * OpenStream encodes the sender's first key as the originator and may add an ephemeral key. For
 * each certificate it then derives a shared secret, fits it to the wrap key size, wraps the
 * content key and pairs the result with the certificate's identifier.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class ShareDataSource : EncryptorBase
{
	private ObjectIdentifier sourceKey;

	private ObjectIdentifier targetKey;

	private IList entries;

	private KeyPair provider;

	private static readonly AlgorithmRegistry2 registry = AlgorithmRegistry2.bagf;

	internal void SetSourceKey(ObjectIdentifier key)
	{
		sourceKey = key;
	}

	internal void SetTargetKey(ObjectIdentifier key)
	{
		targetKey = key;
	}

	internal void SetEntries(ICollection items)
	{
		entries = StreamUtil.CopyToList(items);
	}

	internal void SetProvider(KeyPair keyPair)
	{
		provider = keyPair;
	}

	public MemberWrapper OpenStream(KeyBytes content, RandomSource3 random)
	{
		byte[] plainBytes = content.GetKey();
		chf originator = default(chf);
		FlaggedEquatable firstKey = provider.GetFirstKey();
		CipherParameters cipherParams = provider.GetSecondKey();
		try
		{
			// An encoding failure surfaces as a CryptoException carrying the IOException text.
			originator = new chf(EncodeKey(firstKey));
		}
		catch (IOException ex)
		{
			throw new CryptoException(StringPool.Lookup(-188297626) + Convert.ToString(ex));
		}
		BlobValue ephemeralKey = null;
		// Only for the bcnp agreement is a new key pair built from the first key's aueb output.
		// Its first key is encoded as the ephemeral key, and cbp joins the provider's second key
		// with the generated keys.
		if (sourceKey.GetIdentifier().Equals(CipherAlgorithm.bcnp))
		{
			try
			{
				BuilderBase builder = TypeRegistry2.CreateTypeFromToken(sourceKey);
				builder.SetSource((BitLayout)((KeyedAlgorithm)(object)firstKey).aueb(random));
				KeyPair generated = builder.BuildResult();
				ephemeralKey = new AsnOctetString(new PairedValue(EncodeKey(generated.GetFirstKey()), null));
				cipherParams = new cbp((Endpoint)(object)cipherParams, (Endpoint)(object)generated.GetSecondKey(), (KeyedAlgorithm)(object)generated.GetFirstKey());
			}
			catch (PayloadFormatException ex2)
			{
				throw new CryptoException(StringPool.Lookup(-188297723) + Convert.ToString(ex2));
			}
			catch (IOException ex3)
			{
				throw new CryptoException(StringPool.Lookup(-188297643) + Convert.ToString(ex3));
			}
		}
		// The algorithm parameters, the wrap identifier and Defaults.kdx, are the same for every
		// recipient.
		DerSequence parameters = new DerSequence(new SerializableBase[2] { targetKey, Defaults.kdx });
		Algorithm algorithm = new Algorithm(sourceKey, (SerializableBase)parameters);
		ElementCollection recipients = new ElementCollection();
		foreach (CertificateData entry in entries)
		{
			Pair2 certificate;
			try
			{
				certificate = Pair2.byaj(Asn1Object.ageq(entry.bvcq()));
			}
			catch (Exception)
			{
				// A certificate that cannot be parsed becomes an ArgumentException without the
				// cause.
				throw new ArgumentException(StringPool.Lookup(-188297522));
			}
			IExpression recipientId = new IExpression(new ContainerReader(certificate.byan(), certificate.byal().abwx()));
			CipherParameters publicKey = entry.bvdc();
			// In bcnp mode the recipient key is passed as both halves of a ParameterPair.
			if (sourceKey.GetIdentifier().Equals(CipherAlgorithm.bcnp))
			{
				publicKey = new ParameterPair((KeyedAlgorithm)(object)publicKey, (KeyedAlgorithm)(object)publicKey);
			}
			// A fresh agreement object is created and initialized for each recipient.
			IMessageQueue agreement = rg.olj(sourceKey, targetKey.GetIdentifier());
			agreement.Enqueue(new AuthOptionsWrapper(cipherParams, random));
			BigNumber2 secret = agreement.Peek(publicKey);
			// GetIdFromToken's value is treated as bits; for example, 128 gives a 16-byte secret
			// after FitToLength.
			int size = TypeRegistry2.GetIdFromToken(targetKey) / 8;
			byte[] secretBytes = ByteLengthHelper.FitToLength(secret, size);
			KeyBytes wrapKey = BlockSplitter.balt(targetKey, secretBytes);
			IChunkReader wrapper = registry.ParseDocument(targetKey.GetIdentifier());
			wrapper.Initialize(true, new AuthOptionsWrapper((CipherParameters)wrapKey, random));
			// The whole content key is wrapped in a single ReadChunk call.
			BlobValue encryptedKey = new AsnOctetString(wrapper.ReadChunk(plainBytes, 0, plainBytes.Length));
			recipients.xgz((SerializableBase)new TypedPair(recipientId, encryptedKey));
		}
		// ephemeralKey stays null outside bcnp mode.
		return new MemberWrapper(new BundleRecord(originator, ephemeralKey, algorithm, new DerSequence(recipients)));
	}

	private static EncodedPair EncodeKey(FlaggedEquatable key)
	{
		ExtensionData info = KeyEncoder.Encode(key);
		// The encoded key's algorithm identifier is kept, but its parameters are replaced by
		// Defaults.kdx.
		return new EncodedPair(new Algorithm(info.alqo().cbad(), (SerializableBase)Defaults.kdx), info.alqr().GetBytes());
	}
}
