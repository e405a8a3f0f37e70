/*
 * Builds one recipient entry for each item in a bundle record's payload and, given a private key,
 * recovers the content key for that entry. LoadAll walks the payload, derives an identifying
 * buffer from each item's left expression and keeps the right side as that entry's encrypted key.
 * CreateSignature checks the key and calls SignPayload. SignPayload resolves the originator's
 * public key, agrees a shared secret in ComputeSecret and unwraps the encrypted key in UnwrapKey.
 * The result then goes to the base class's ReadSignature.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class ArrayBinderFactory : SignatureProvider2
{
	/// <summary>
	/// Record shared by every entry that LoadAll creates from it; supplies the nonce to the base
	/// constructor and the originator certificate and seal used during key agreement.
	/// </summary>
	private BundleRecord recipient;

	/// <summary>
	/// Wrapped key bytes for this entry; only UnwrapKey reads them.
	/// </summary>
	private BlobValue encryptedKey;

	internal ArrayBinderFactory(BundleRecord recipient, SignatureBuffer buffer, BlobValue encryptedKey, MemberBinder binder)
		: base(recipient.GetNonce(), binder)
	{
		this.recipient = recipient;
		metadata = buffer;
		this.encryptedKey = encryptedKey;
	}

	/// <summary>
	/// Appends one entry per payload item to results. An item whose left expression yields a reader
	/// is identified by the two values read from it; otherwise it is identified by the bytes of its
	/// algorithm identifier. An IOException while reading the payload becomes an ArgumentException,
	/// and entries already added stay in results.
	/// </summary>
	internal static void LoadAll(IList results, BundleRecord recipient, MemberBinder binder)
	{
		try
		{
			foreach (SerializableBase item in recipient.GetPayload())
			{
				TypedPair pair = TypedPair.Create(item.GetIdentity());
				SignatureBuffer buffer = new SignatureBuffer();
				IExpression expression = pair.GetLeft();
				ContainerReader reader = expression.bnga();
				if (reader != null)
				{
					buffer.caer(reader.akjz());
					buffer.caer(reader.akka().abwx());
				}
				else
				{
					AlgorithmIdentifier2 identifier = expression.bngb();
					buffer.cafb(identifier.GetIdentity3().bjvb());
				}
				results.Add(new ArrayBinderFactory(recipient, buffer, pair.GetRight(), binder));
			}
		}
		catch (IOException ex)
		{
			throw new ArgumentException(StringPool.Lookup(-188297541), ex);
		}
	}

	/// <summary>
	/// Uses the originator's encoded public key when present. Otherwise it builds a key id from the
	/// originator's reader, or from its identifier bytes when there is no reader, and resolves
	/// through ResolveFromIdentifier.
	/// </summary>
	private FlaggedEquatable ResolvePeerKey(FlaggedEquatable privateKey, chf originator)
	{
		EncodedPair publicKey = originator.afcj();
		if (publicKey != null)
		{
			return ResolvePeerKey(privateKey, publicKey);
		}
		CompositeKey4 keyId = new CompositeKey4();
		ContainerReader reader = originator.afcg();
		if (reader != null)
		{
			keyId.caer(reader.akjz());
			keyId.caer(reader.akka().abwx());
		}
		else
		{
			UniqueIdentifier identifier = originator.afch();
			keyId.cafb(identifier.GetBytes());
		}
		return ResolveFromIdentifier(keyId);
	}

	private FlaggedEquatable ResolvePeerKey(FlaggedEquatable privateKey, EncodedPair publicKey)
	{
		// The peer key is built from data taken from the encoding of the own private key together
		// with the parameter bytes of the originator's public key.
		return hce.bjgh(new ExtensionData(ValueEncoder2.Encode(privateKey).atib(), publicKey.GetParameters().GetBytes()));
	}

	private FlaggedEquatable ResolveFromIdentifier(CompositeKey4 keyId)
	{
		throw new PackageException(StringPool.Lookup(-188300939));
	}

	private KeyBytes ComputeSecret(string algorithm, FlaggedEquatable peerKey, FlaggedEquatable ownKey)
	{
		ObjectIdentifier identifier = Target.GetIdentifier();
		CipherParameters publicKey = peerKey;
		CipherParameters privateKey = ownKey;
		// For this one algorithm identifier each side becomes a pair: the peer key is joined with
		// an ephemeral key decoded from the recipient's seal, and the own key is paired with
		// itself.
		if (identifier.GetIdentifier().Equals(CipherAlgorithm.bcnp))
		{
			PairedValue keyMaterial = PairedValue.FromObject(Asn1Object.ageq(recipient.GetSeal().bjvb()));
			FlaggedEquatable ephemeralKey = ResolvePeerKey(ownKey, keyMaterial.GetPrimary());
			publicKey = new ParameterPair((KeyedAlgorithm)publicKey, (KeyedAlgorithm)ephemeralKey);
			privateKey = new cbp((Endpoint)privateKey, (Endpoint)privateKey);
		}
		// A new agreement is created on each call for the target identifier and wrap algorithm,
		// initialised with the private side, and then asked for the secret against the public
		// side.
		IMessageQueue agreement = rg.olj(identifier, algorithm);
		agreement.Enqueue(privateKey);
		BigNumber2 secret = agreement.Peek(publicKey);
		// The key size is in bits and the secret is fitted to whole bytes, e.g. 256 bits gives 32
		// bytes, before it becomes a key for the algorithm.
		int keySize = TypeRegistry2.GetIdFromName(algorithm);
		int length = keySize / 8;
		return BlockSplitter.balt(algorithm, ByteLengthHelper.FitToLength(secret, length));
	}

	private KeyBytes UnwrapKey(string algorithm, KeyBytes secret)
	{
		byte[] wrapped = encryptedKey.bjvb();
		// The reader is initialised with the shared secret and fed the whole wrapped array; its
		// output becomes a key named by GetTypeName.
		IChunkReader reader = ConfigParser.aerp(algorithm);
		reader.Initialize(false, secret);
		byte[] unwrapped = reader.PeekChunk(wrapped, 0, wrapped.Length);
		return BlockSplitter.balt(GetTypeName(), unwrapped);
	}

	internal KeyBytes SignPayload(FlaggedEquatable key)
	{
		// Format and crypto failures get their own messages, and the final handler catches every
		// other exception, so failures leave this method as PackageException.
		try
		{
			// The wrap algorithm is the first element of the target's parameter set; it sets both
			// the secret length and the unwrap cipher.
			string algorithm = ObjectIdentifier.FromObject(ElementSet.FromObject(Target.GetParameters())[0]).GetIdentifier();
			FlaggedEquatable peerKey = ResolvePeerKey(key, recipient.GetCertificate());
			KeyBytes secret = ComputeSecret(algorithm, peerKey, key);
			KeyBytes result = UnwrapKey(algorithm, secret);
			return result;
		}
		catch (PayloadFormatException ex)
		{
			throw new PackageException(StringPool.Lookup(-188286376), ex);
		}
		catch (CryptoException ex)
		{
			throw new PackageException(StringPool.Lookup(-188286402), ex);
		}
		catch (Exception ex)
		{
			throw new PackageException(StringPool.Lookup(-188301050), ex);
		}
	}

	public override SignatureResult CreateSignature(CipherParameters key)
	{
		// Only a FlaggedEquatable whose flag is set is accepted; anything else is rejected with
		// ArgumentException before any key work starts.
		if (!(key is FlaggedEquatable))
		{
			throw new ArgumentException(StringPool.Lookup(-188300828), StringPool.Lookup(-188300855));
		}
		FlaggedEquatable privateKey = (FlaggedEquatable)key;
		if (!privateKey.GetFlag())
		{
			throw new ArgumentException(StringPool.Lookup(-188285846), StringPool.Lookup(-188300846));
		}
		KeyBytes result = SignPayload(privateKey);
		return ReadSignature(result);
	}
}
