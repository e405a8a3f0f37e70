/*
 * Turns the request given to SetSource, which must be called first, into a KeyPair from the shared
 * PrimeGenerator2: a random prime plus a value the generator derives from it.
 */
using System.Windows.Forms;

internal sealed class QueryBinder : BuilderBase
{
	private KeyRequest request;

	public void SetSource(BitLayout source)
	{
		this.request = (KeyRequest)(object)source;
	}

	public KeyPair BuildResult()
	{
		PrimeGenerator2 generator = PrimeGenerator2.Instance;
		CodeSpec spec = this.request.ydk();
		BigNumber2 prime = generator.GenerateRandomPrime(spec, this.request.ajgq());
		return new KeyPair(new PixelSource2(generator.GeneratePrime(spec, prime), spec), new Bitmap2(prime, spec));
	}
}
