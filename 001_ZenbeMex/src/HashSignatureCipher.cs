/*
 * Hash-based signer and verifier. SetKey picks one mode and clears the other mode's key, so
 * signing needs a private key and verifying needs a public key set last. Signing derives a message
 * randomizer and hashes it with the message into a digest plus tree and leaf indices. It then
 * builds the leaf signature parts and their root, and has Verifier sign that root into the rest of
 * the buffer. Verification splits a signature of exactly the expected length back into those
 * parts, recomputes the digest and root, and lets Verifier check the layers against the public
 * root.
 */
using System;

internal sealed class HashSignatureCipher : ICipher
{
	private EncryptionKeys privateKey;

	private SignaturePublicKey publicKey;

	private RandomSource random;

	/// <summary>
	/// With forSigning, parameters is either a WrappedSource that carries the private key plus a
	/// random source, or the private key itself; otherwise it must be the public key.
	/// </summary>
	public void SetKey(bool forSigning, ICipherParameters2 parameters)
	{
		if (forSigning)
		{
			publicKey = null;
			WrappedSource wrapped = parameters as WrappedSource;
			if (wrapped != null)
			{
				privateKey = (EncryptionKeys)wrapped.GetInnerSource();
				random = wrapped.GetOptions();
			}
			else
			{
				privateKey = (EncryptionKeys)parameters;
				random = null;
			}
		}
		else
		{
			publicKey = (SignaturePublicKey)parameters;
			privateKey = null;
			random = null;
		}
	}

	public byte[] Encrypt(byte[] message)
	{
		CryptoContext context = privateKey.GetParameters().CreateContext();
		context.Initialize(privateKey.GetSecondKeyPartOne());
		HashAddress address;
		byte[] randomizer = new byte[context.N];
		if (random != null)
		{
			random.NextBytes(randomizer);
		}
		else
		{
			// Without a random source, the randomizer is copied from the key seed, so this input
			// is fixed for a given key.
			Array.Copy(privateKey.secondKeyHalves.Seed, 0, randomizer, 0, randomizer.Length);
		}
		HashTreeBuilder treeBuilder = new HashTreeBuilder(context);
		byte[] messageRandom = context.ComputeRandomizer(privateKey.firstKeyHalves.Prf, randomizer, message, 0, message.Length);
		DecryptResult digestResult = context.ComputeDigest(messageRandom, privateKey.secondKeyHalves.Seed, privateKey.secondKeyHalves.Root, message, 0, message.Length);
		byte[] digest = digestResult.Digest;
		ulong treeIndex = digestResult.TreeIndex;
		uint leafIndex = digestResult.LeafIndex;
		address = new HashAddress();
		address.SetType(3u);
		address.SetTreeAddress(treeIndex);
		address.SetKeyPairAddress(leafIndex);
		RoundKeyPart[] forsSignature = treeBuilder.ComputeLeafNodes(digest, privateKey.firstKeyHalves.Seed, privateKey.secondKeyHalves.Seed, address, true);
		address = new HashAddress();
		address.SetType(3u);
		address.SetTreeAddress(treeIndex);
		address.SetKeyPairAddress(leafIndex);
		byte[] forsRoot = treeBuilder.ComputeRootHash(forsSignature, digest, privateKey.secondKeyHalves.Seed, address, true);
		Verifier verifier = new Verifier(context, privateKey.GetFirstKeyPartOne(), privateKey.GetSecondKeyPartOne());
		// Signature layout: the message randomizer comes first, then each leaf signature part in
		// order, then whatever Verifier.Sign appends at offset; context.SignatureLength sizes the
		// buffer.
		byte[] signature = new byte[context.SignatureLength];
		Array.Copy(messageRandom, 0, signature, 0, messageRandom.Length);
		int offset = messageRandom.Length;
		for (int i = 0; i < forsSignature.Length; i++)
		{
			forsSignature[i].WriteTo(signature, ref offset);
		}
		verifier.Sign(forsRoot, treeIndex, leafIndex, signature, ref offset);
		return signature;
	}

	public bool VerifySignature(byte[] message, byte[] signature)
	{
		CryptoContext context = publicKey.GetParameters().CreateContext();
		// A signature of any other length is rejected before any hashing.
		if (context.SignatureLength != signature.Length)
		{
			return false;
		}
		context.Initialize(publicKey.GetSeed());
		HashAddress address = new HashAddress();
		KeyMaterial5 parts = new KeyMaterial5(context.N, context.ForsTrees, context.ForsHeight, context.Layers, context.TreeHeight, context.WotsLength, signature);
		byte[] messageRandom = parts.GetSeed();
		RoundKeyPart[] forsSignature = parts.GetChains();
		BlockPart[] layers = parts.GetLayers();
		DecryptResult digestResult = context.ComputeDigest(messageRandom, publicKey.GetSeed(), publicKey.GetRoot(), message, 0, message.Length);
		byte[] digest = digestResult.Digest;
		ulong treeIndex = digestResult.TreeIndex;
		uint leafIndex = digestResult.LeafIndex;
		address.SetType(3u);
		address.SetLayerAddress(0u);
		address.SetTreeAddress(treeIndex);
		address.SetKeyPairAddress(leafIndex);
		byte[] forsRoot = new HashTreeBuilder(context).ComputeRootHash(forsSignature, digest, publicKey.GetSeed(), address, true);
		address.SetType(2u);
		address.SetLayerAddress(0u);
		address.SetTreeAddress(treeIndex);
		address.SetKeyPairAddress(leafIndex);
		return new Verifier(context, null, publicKey.GetSeed()).Verify(forsRoot, layers, publicKey.GetSeed(), treeIndex, leafIndex, publicKey.GetRoot());
	}
}
