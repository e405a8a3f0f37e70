/*
 * Wraps a stream in a decrypting stream. The key is the given prefix bytes followed by the
 * Base64-decoded suffix, paired with the fixed public exponent.
 */
using System;
using System.IO;

internal static class ProtectedStreamFactory
{
	static readonly ByteSegment PublicExponent = ByteSegment.v((ulong)0x10001);

	/// <summary>
	/// One transformer instance is shared by every stream this factory returns.
	/// </summary>
	static readonly Transformer SharedTransformer = new Transformer();

	public static Stream CreateDecryptingStream(Stream stream, byte[] keyPrefix, string encodedKeySuffix)
	{
		byte[] suffixBytes = Convert.FromBase64String(encodedKeySuffix);
		// The prefix comes first and the suffix after, so a 3-byte prefix and a 5-byte decoded
		// suffix give an 8-byte key.
		byte[] keyBytes = new byte[keyPrefix.Length + suffixBytes.Length];
		Buffer.BlockCopy(keyPrefix, 0, keyBytes, 0, keyPrefix.Length);
		Buffer.BlockCopy(suffixBytes, 0, keyBytes, keyPrefix.Length, suffixBytes.Length);
		CryptoSession session;
		ByteSegment keySegment = new ByteSegment(1, keyBytes);
		EndpointPair endpoints = new EndpointPair(false, keySegment, PublicExponent);
		session = new CryptoSession(new CipherEngine(false, endpoints, false));
		ParameterSet parameters = new ParameterSet();
		// The session's ciFv value sets the parameter ceiling before the stream is built.
		parameters.Ceiling(session.ciFv());
		return new DecryptingStream(new StreamSource(stream, session), parameters, SharedTransformer, false);
	}

}
