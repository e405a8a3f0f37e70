/// <summary>
/// Builds a decoding stream over source by decoding the Base64 key, appending it after prefix, and
/// reading the combined bytes as a positive modulus paired with the fixed public exponent 65537. A
/// reader built from that key feeds the stream source and configures an Appearance, and every
/// returned stream shares one static cache.
/// </summary>
internal static class CipherStreamFactory
{
	private static readonly KeyMaterial6 publicExponent = KeyMaterial6.edis(65537uL);

	private static readonly ResourceCache cache = new ResourceCache();

	public static System.IO.Stream WrapStream(System.IO.Stream source, byte[] prefix, string encodedKey)
	{
		byte[] array = System.Convert.FromBase64String(encodedKey);
		byte[] array2 = new byte[prefix.Length + array.Length];
		System.Buffer.BlockCopy(prefix, 0, array2, 0, prefix.Length);
		System.Buffer.BlockCopy(array, 0, array2, prefix.Length, array.Length);
		CryptoReader reader;
		KeyMaterial6 modulus = new KeyMaterial6(1, array2);
		KeyMaterial2 keyParameters = new KeyMaterial2(false, modulus, publicExponent);
		reader = new CryptoReader(new ProcessorOptions(false, keyParameters, false));
		Appearance appearance = new Appearance();
		appearance.Alpha(reader.aipe());
		Appearance appearance2 = appearance;
		return new DecodingStream(new StreamSource(source, reader), appearance2, cache, false);
	}
}
