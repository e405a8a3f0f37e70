internal sealed partial class CryptoStreamFactory : IStyledNode, IStreamFactory
{
	private readonly KeyParameter key;

	private CertificateChain chain;

	public CryptoStreamFactory(ResourceKey2 d, int e, RandomSource3 x)
	{
		x = KeyFactory.fbkk(x);
		KeyGeneratorBase y = hnf.bqrc(d, x);
		key = y.bkkq();
		// crcg() shifted left by 3 is multiplied by 8, so a value of 16 becomes 128.
		chain = wwy.exlb(d, key.crcg() << 3, x);
	}

	public object GetCipher()
	{
		return chain;
	}

	public IStreamSource4 CreateWriter(System.IO.Stream d)
	{
		object e = oqx.dfam(true, (ICipherParameters)key, chain);
		// An IDecoder result is wrapped in jjr before being used as the stream codec.
		if (e is IDecoder)
		{
			e = new jjr((IDecoder)e);
		}
		// A null target falls back to a new MemoryStream, so EncodedStream always gets a stream.
		if (d == null)
		{
			d = new System.IO.MemoryStream();
		}
		return new EncodedStream((IStreamCodec)e, d);
	}

	public ICipherParameters GetDescriptor()
	{
		return key;
	}
}
