/*
 * Builds an envelope carrying a key encrypted for a peer. The three setters must be called before
 * BuildKeyExchange, which reads keyLabel, peerKey and keyContext.
 */
using System;
using System.Xml.XPath;
using System.Runtime.CompilerServices;

internal sealed class EncryptedKeyExchange : IElementReader
{
	private KeyContext keyContext;
	private HashResult peerKey;
	private string keyLabel;

	private static readonly TextEncoding encoding = TextEncoding.afeg;

	internal void SetKeyContext(KeyContext context)
	{
		keyContext = context;
	}

	internal void SetPeerKey(HashResult key)
	{
		peerKey = key;
	}

	internal void SetKeyLabel(string label)
	{
		keyLabel = label;
	}

	public Envelope BuildKeyExchange(HashResult derivedKey, RandomSource keyData)
	{
		var salt = derivedKey.bvea();
		var key = encoding.afem(keyLabel);
		var alg = encoding.afel(key);

		// The block key is 8 bytes when the label's key matches a fixed name, otherwise 16, and is
		// filled from keyData.
		byte[] blockKeyBytes = new byte[Constants2.bzco(key, StringTable.buhs(-1669920514)) ? 8 : 16];

		keyData.NextBytes(blockKeyBytes);

		IEquatable wrapped = new WrappedStream(peerKey, blockKeyBytes);

		// Initialises the algorithm with the peer key and block key, then transforms the derived
		// key's salt. The label and block key are packed beside the result.
		alg.abdg(true, new RandomizingStream(wrapped, keyData));

		ByteBuffer encrypted = new ByteArrayValue(alg.abdg(salt, 0, salt.Length));

		var writer = new EnvelopeWriter(new Element[] { new LabelProperty(keyLabel), new ByteArrayValue(blockKeyBytes) });
		var context = new KeyContext(KeyAlgorithmId.bjmt, writer);

		return new Envelope(new Packet(keyContext, context, encrypted));
	}
}
