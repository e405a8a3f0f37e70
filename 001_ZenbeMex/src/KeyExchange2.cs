/// <summary>For internal use only.</summary>
internal sealed class KeyExchange2
{
    /// <summary>
    /// The fields carry each step's result into the next, so the public methods must run in this
    /// order: SetParameters or SetParametersFrom, then ComputeLocalValue, ComputeRemoteValue,
    /// DeriveKey, VerifyValue and ComputeOutputValue.
    /// </summary>
    protected BigNumber prime;
    protected BigNumber peerKey;
    protected BigNumber sharedSecret;
    protected BigNumber localValue;
    protected BigNumber remoteValue;
    protected BigNumber baseValue;
    protected BigNumber chainValue;
    protected BigNumber finalValue;
    protected BigNumber derivedKey;
    protected BigNumber verifiedValue;
    protected BigNumber outputValue;
    protected IByteStream curveParams;
    protected RandomSource3 randomSource;

    /// <summary>Constructor.</summary>
    
    public KeyExchange2()
    {
    }

    public void SetParameters(BigNumber prime, BigNumber peerKey, IByteStream curveParams,
        RandomSource3 randomSource)
    {
        this.prime = prime;
        this.peerKey = peerKey;
        this.curveParams = curveParams;
        this.randomSource = randomSource;
    }

    public void SetParametersFrom(hzl source, IByteStream curveParams, RandomSource3 randomSource)
    {
        // Takes prime from the source's bwql() and peerKey from its bwqk().
        this.SetParameters(source.bwql(), source.bwqk(), curveParams, randomSource);
    }

    public BigNumber ComputeLocalValue(byte[] first, byte[] second, byte[] third)
    {
        // baseValue comes from the three arrays; the random value stored in sharedSecret then
        // feeds localValue through peerKey.axja with prime.
        this.baseValue = ModularOperations.Evaluate(this.curveParams, this.prime, first, second, third);
        this.sharedSecret = this.CreateRandomValue();
        this.localValue = this.peerKey.axja(this.sharedSecret, this.prime);
        return this.localValue;
    }

    public BigNumber ComputeRemoteValue(BigNumber publicKey)
    {
        // Needs ComputeLocalValue first, since chainValue and ComputeFinalValue read localValue,
        // baseValue and sharedSecret.
        this.remoteValue = ModularOperations.Evaluate(this.prime, publicKey);
        this.chainValue = ModularOperations.Evaluate(this.curveParams, this.prime, this.localValue, this.remoteValue);
        this.finalValue = this.ComputeFinalValue();
        return this.finalValue;
    }

    protected BigNumber CreateRandomValue()
    {
        return ModularOperations.Evaluate(this.curveParams, this.prime, this.peerKey, this.randomSource);
    }

    private BigNumber ComputeFinalValue()
    {
        // Combines every earlier value: keySaltValue comes from chainValue, baseValue and
        // sharedSecret; saltValue from peerKey, baseValue and block1Tresult reduced with prime;
        // and the result from remoteValue, saltValue and keySaltValue.
        BigNumber block1Tresult = ModularOperations.Evaluate(this.curveParams, this.prime, this.peerKey);
        BigNumber keySaltValue = this.chainValue.axjn(this.baseValue).axiy(this.sharedSecret);
        BigNumber saltValue  = this.peerKey.axja(this.baseValue, this.prime).axjn(block1Tresult).axjc(this.prime);
        BigNumber key2Tresult = this.remoteValue.axjp(saltValue).axjc(this.prime).axja(keySaltValue, this.prime);

        return key2Tresult;
    }

    public BigNumber DeriveKey()
    {
        // Throws CryptoException3 instead of computing when any of the three inputs has not been
        // produced yet.
        if (this.localValue is null || this.remoteValue is null || this.finalValue is null)
        {
            throw new CryptoException3(StringTable2.Lookup(-2078011690));
        }

        this.derivedKey = ModularOperations.Evaluate(this.curveParams, this.prime, this.localValue, this.remoteValue, this.finalValue);
        return this.derivedKey;
    }

    public bool VerifyValue(BigNumber expectedValue)
    {
        if (this.localValue is null || this.derivedKey is null || this.finalValue is null)
        {
            throw new CryptoException3(StringTable2.Lookup(-2078015181));
        }

        // verifiedValue is set only on a match, so after a mismatch ComputeOutputValue still
        // throws unless an earlier call matched.
        if (ModularOperations.EvaluateRaw(this.curveParams, this.prime, this.localValue, this.derivedKey, this.finalValue).Equals(expectedValue))
        {
            this.verifiedValue = expectedValue;
            return true;
        }

        return false;
    }

    public BigNumber ComputeOutputValue()
    {
        if (this.finalValue is null || this.derivedKey is null || this.verifiedValue is null)
        {
            throw new CryptoException3(StringTable2.Lookup(-2078015084));
        }

        // Only finalValue feeds the output; derivedKey and verifiedValue are required by the guard
        // but not used in the computation.
        this.outputValue = ModularOperations.EvaluateRaw(this.curveParams, this.prime, this.finalValue);
        return this.outputValue;
    }
}
