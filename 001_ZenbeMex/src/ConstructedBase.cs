internal sealed class ConstructedBase : CertificateChain
{
	/// <summary>
	/// Two constructors pass straight to the base chain with no extra state.
	/// </summary>
	internal ConstructedBase(ArgumentList arguments)
		: base(arguments)
	{ }
	public ConstructedBase(ResourceKey2 key, NodeBase2 source)
		: base(key, source)
	{ }
}
