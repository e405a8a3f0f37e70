/// <summary>
/// Holds modular state over modulus N (baseValue), generator g (offsetValue) and verifier v.
/// Initialize comes first, then GenerateCredentials, which stores midValue and result for
/// CalculateSecret to read. GenerateCredentials returns (k·v + g^mid) mod N, with k taken from
/// KeyAgreement.DeriveSecret. CalculateSecret validates the peer value as P, derives t, and returns
/// ((v^t mod N)·P mod N)^mid mod N; for example N=23, v=4, t=2, P=5, mid=3 gives 16, then 80 mod 23
/// = 11, then 11^3 mod 23 = 20.
/// </summary>
internal sealed class FormulaEvaluator
{
    protected BigNumber baseValue;
    protected BigNumber offsetValue;
    protected BigNumber verifierValue;
    protected RandomSource2 context;
    protected IByteStream evaluator;
    protected BigNumber intermediate;
    protected BigNumber midValue;
    protected BigNumber result;
    protected BigNumber tempValue;
    protected BigNumber finalValue;

    public void Initialize(BigNumber modulus, BigNumber generator, BigNumber verifier, IByteStream digest, RandomSource2 random)
    {
        baseValue = modulus;
        offsetValue = generator;
        verifierValue = verifier;
        context = random;
        evaluator = digest;
    }

    public BigNumber GenerateCredentials()
    {
        BigNumber multiplier = KeyAgreement.DeriveSecret(evaluator, baseValue, offsetValue);
        midValue = ComputeMid();
        result = multiplier.Multiply(verifierValue).Mod(baseValue).Add(offsetValue.ModPow(midValue, baseValue)).Mod(baseValue);
        return result;
    }

    public BigNumber CalculateSecret(BigNumber peerValue)
    {
        intermediate = KeyAgreement.ValidatePublicValue(baseValue, peerValue);
        tempValue = KeyAgreement.DeriveSecretWithPeer(evaluator, baseValue, intermediate, result);
        finalValue = ComputeSessionValue();
        return finalValue;
    }

    protected BigNumber ComputeMid()
    {
        return KeyAgreement.DeriveSecretWithKdf(evaluator, baseValue, offsetValue, context);
    }

    private BigNumber ComputeSessionValue()
    {
        return verifierValue.ModPow(tempValue, baseValue).Multiply(intermediate).Mod(baseValue).ModPow(midValue, baseValue);
    }
}
