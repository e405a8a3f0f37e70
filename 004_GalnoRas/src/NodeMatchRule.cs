/// <summary>
/// Accepts only GostEcPublicKey keys and creates an EcdsaSigner for them.
/// </summary>
internal sealed class NodeMatchRule : CipherBase3
{
	public override bool IsValid(FlagHolder key)
	{
		return key is GostEcPublicKey;
	}

	protected override SignerBase2 CreateAlgorithm()
	{
		return new EcdsaSigner();
	}
}
