/// <summary>
/// Derives key bytes for an algorithm from the decoded stored key, salt and iteration count, sized
/// by the registry.
/// </summary>
internal sealed class KeyedResolver : KeyResolver2
{
	internal override KeyBytes ResolveKey(string algorithm)
	{
		KeyDeriver keyDeriver = new KeyDeriver();
		keyDeriver.Initialize(ByteCodec2.Decode(this.encodedKey), this.salt, this.iterationCount);
		return (KeyBytes)keyDeriver.CreateKeyFromString(algorithm, AlgorithmRegistry2.Instance.GetKeySize(algorithm));
	}
}
