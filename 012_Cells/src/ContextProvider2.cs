/// <summary>
/// Builds a key pair from the settings given to SetSource, which must run first: it takes P, G and
/// L from the settings' context, draws a private value with the settings' random source, derives
/// the owner key from it and wraps both with the same context.
/// </summary>
internal sealed class ContextProvider2 : BuilderBase
{
	private KeyGenerationSettings settings;

	public void SetSource(BitLayout source)
	{
		settings = (KeyGenerationSettings)source;
	}

	public KeyPair BuildResult()
	{
		ContextInfo info = settings.GetSource();
		CodeSpec spec = new CodeSpec(info.GetP(), info.GetG(), null, 0, info.GetL());
		PrimeGenerator2 generator = PrimeGenerator2.Instance;
		BigNumber2 privateValue = generator.GenerateRandomPrime(spec, settings.GetRandom());
		KeyPair result = new KeyPair(new OwnerKey(generator.GeneratePrime(spec, privateValue), info), new KeyedReference(privateValue, info));
		return result;
	}
}
