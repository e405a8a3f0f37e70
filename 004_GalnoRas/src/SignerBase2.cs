/// <summary>
/// Signer initialized with a flag and cipher parameters; it produces BigNumber signatures and
/// verifies input against two numbers.
/// </summary>
internal interface SignerBase2
{
	string AlgorithmName();

	void Initialize(bool value, ICipherParameters args);

	BigNumber[] GenerateSignature(byte[] input);

	bool VerifySignature(byte[] input, BigNumber substitute, BigNumber result);
}
