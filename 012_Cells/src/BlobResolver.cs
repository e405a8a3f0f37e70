/// <summary>
/// Derives the key for a name by decoding the stored key text, seeding a new deriver with it and
/// the IV, then sizing by registry.
/// </summary>
internal sealed class BlobResolver : KeyResolver2
{
	internal override KeyBytes Resolve(string name)
	{
		KeyDeriver keyDeriver = new KeyDeriver();
		byte[] keyData = ByteCodec2.Decode(this.keyText);
		keyDeriver.Initialize(keyData, this.ivBytes, this.keyOption);
		return (KeyBytes)(object)keyDeriver.CreateKeyFromString(name, AlgorithmRegistry2.Instance.GetKeySize(name));
	}
}
