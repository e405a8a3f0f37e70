/*
 * Builds an EncodedPayload5 from a password by deriving parameters and a key, running a codec over
 * bytes taken from a ByteSink, and pairing the output with an algorithm identifier. The overloads
 * taking CipherBase4 only convert their settings with OptionsConverter.cbpb and then delegate.
 */
using System;

internal sealed class SealFactory
{
	private SealFactory()
	{
	}

	public static EncodedPayload5 SealContainer(ResourceKey2 algorithm, char[] password, byte[] salt, int iterationCount, CipherBase4 settings)
	{
		return SealNamedWithSettings(algorithm.eock(), password, salt, iterationCount, OptionsConverter.cbpb(settings));
	}

	public static EncodedPayload5 SealNamed(string algorithm, char[] password, byte[] salt, int iterationCount, CipherBase4 settings)
	{
		return SealNamedWithSettings(algorithm, password, salt, iterationCount, OptionsConverter.cbpb(settings));
	}

	/// <summary>
	/// The codec is looked up by name and must be an IStreamCodec, otherwise an Exception naming
	/// the algorithm is thrown. Parameters come from salt and iteration count, and the key from the
	/// password and those parameters. The identifier pairs ckvu's result for the name with the same
	/// parameters.
	/// </summary>
	public static EncodedPayload5 SealNamedWithSettings(string algorithm, char[] password, byte[] salt, int iterationCount, ByteSink fmt)
	{
		IStreamCodec codec = AlgorithmRegistry.ckwa(algorithm) as IStreamCodec;
		if (codec == null)
		{
			throw new Exception(StringTable2.Lookup(-2077797617) + algorithm);
		}
		NodeBase2 parameters = AlgorithmRegistry.CreateCipherStreamByName(algorithm, salt, iterationCount);
		ICipherParameters key = AlgorithmRegistry.CreateEncoderByName(algorithm, password, parameters);
		codec.Process(true, key);
		byte[] mac = codec.Process2(fmt.bjqy());
		CertificateChain innerAlgorithm = new CertificateChain(AlgorithmRegistry.ckvu(algorithm), parameters);
		ByteSequence macValue = ByteSequence.FromBuffer(mac);
		return new EncodedPayload5(innerAlgorithm, macValue);
	}

	public static EncodedPayload5 SealPair(ResourceKey2 algorithm, ResourceKey2 innerAlgorithmKey, char[] password, byte[] salt, int iterationCount, RandomSource3 random, CipherBase4 settings)
	{
		return SealPairWithSettings(algorithm, innerAlgorithmKey, password, salt, iterationCount, random, OptionsConverter.cbpb(settings));
	}

	/// <summary>
	/// Unlike the named path, both the key and the returned identifier use Algorithms.agfr instead
	/// of algorithm, and the parameters also take innerAlgorithmKey and the random source.
	/// </summary>
	public static EncodedPayload5 SealPairWithSettings(ResourceKey2 algorithm, ResourceKey2 innerAlgorithmKey, char[] password, byte[] salt, int iterationCount, RandomSource3 random, ByteSink fmt)
	{
		IStreamCodec codec = ExportFactory.bltu(algorithm);
		if (codec == null)
		{
			throw new Exception(StringTable2.Lookup(-2077797617) + algorithm);
		}
		NodeBase2 parameters = AlgorithmRegistry.CreateProtectedStream(algorithm, innerAlgorithmKey, salt, iterationCount, random);
		ICipherParameters key = AlgorithmRegistry.CreateEncoder(Algorithms.agfr, password, parameters);
		codec.Process(true, key);
		byte[] mac = codec.Process2(fmt.bjqy());
		CertificateChain innerAlgorithm = new CertificateChain(Algorithms.agfr, parameters);
		ByteSequence macValue = ByteSequence.FromBuffer(mac);
		return new EncodedPayload5(innerAlgorithm, macValue);
	}
}
