/// <summary>
/// Stores the object passed to SetSource, cast to IDocumentSource, which BuildResult then needs.
/// BuildResult passes the source's context and parameters to PrimeGenerator.GeneratePrime, then
/// wraps that number and its PrimeGenerator.Reduce result, each paired with the context, in a
/// KeyPair3.
/// </summary>
internal sealed class NodeRangeBuilder : CipherProviderBase
{
private IDocumentSource source;

public NodeRangeBuilder()
{
}

public void SetSource(BitmapData2 d) 
{
source = (IDocumentSource)d;
}

public KeyPair3 BuildResult() 
{
GenerationContext d = source.GetContext();
BigNumber2 e = PrimeGenerator.GeneratePrime(d, source.GetParameters());
return new KeyPair3(new ElementKey(PrimeGenerator.Reduce(d, e), d), new TokenBinding(e, d));
}

}
