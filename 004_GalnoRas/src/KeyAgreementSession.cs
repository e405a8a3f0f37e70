/// <summary>
/// Client side of a password-based key agreement over a modular group. Initialize stores the
/// modulus, generator, digest and random source. DeriveKey turns salt, identity and password into a
/// credential, picks a private value and returns generator^private mod modulus. DeriveFinalKey then
/// takes the server's public value and returns the shared secret. The calls must come in that
/// order, because each one reads fields set by the one before.
/// </summary>
internal sealed class KeyAgreementSession
{
    protected BigNumber modulus;
    protected BigNumber generator;
    protected BigNumber privateValue;
    protected BigNumber publicValue;
    protected BigNumber peerPublicValue;
    protected BigNumber credential;
    protected BigNumber scrambler;
    protected BigNumber sharedSecret;
    protected IByteStream digest;
    protected RandomSource2 random;

    public void Initialize(BigNumber modulus, BigNumber generator, IByteStream digest, RandomSource2 random)
    {
        this.modulus = modulus;
        this.generator = generator;
        this.digest = digest;
        this.random = random;
    }

    public BigNumber DeriveKey(byte[] salt, byte[] identity, byte[] password)
    {
        credential = KeyAgreement.DeriveSecretFromBytes(digest, modulus, salt, identity, password);
        privateValue = ComputeBaseKey();
        publicValue = generator.ModPow(privateValue, modulus);
        return publicValue;
    }

    public BigNumber DeriveFinalKey(BigNumber serverPublicValue)
    {
        // The peer value passes through KeyAgreement.ValidatePublicValue before it is stored and
        // used.
        peerPublicValue = KeyAgreement.ValidatePublicValue(modulus, serverPublicValue);
        scrambler = KeyAgreement.DeriveSecretWithPeer(digest, modulus, publicValue, peerPublicValue);
        sharedSecret = ComputeSharedSecret();
        return sharedSecret;
    }

    protected BigNumber ComputeBaseKey()
    {
        return KeyAgreement.DeriveSecretWithKdf(digest, modulus, generator, random);
    }

    /// <summary>
    /// Computes (peer − generator^credential · multiplier) mod modulus, raised to scrambler ·
    /// credential + privateValue, all mod modulus.
    /// </summary>
    private BigNumber ComputeSharedSecret()
    {
        BigNumber multiplier = KeyAgreement.DeriveSecret(digest, modulus, generator);
        BigNumber exponent = scrambler.Multiply(credential).Add(privateValue);
        BigNumber term = generator.ModPow(credential, modulus).Multiply(multiplier).Mod(modulus);
        return peerPublicValue.Subtract(term).Mod(modulus).ModPow(exponent, modulus);
    }
}
