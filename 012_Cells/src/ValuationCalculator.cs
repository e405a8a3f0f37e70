/// <summary>
/// Carries out a multi-step computation over BigNumber2 values, keeping every intermediate in a
/// field so that later steps can reuse it. Calls must follow the order Initialize, ComputeEstimate,
/// ComputeSensitivities, BuildFinalValue, TryAccept, ComputeResult. The last three check that the
/// values they need exist and throw djp otherwise. All arithmetic goes to jrj helpers and
/// BigNumber2 methods, and most of these calls take baseAmount.
/// </summary>
internal sealed class ValuationCalculator
{
    protected BigNumber2 baseAmount;

    protected BigNumber2 factorAmount;

    protected BigNumber2 forwardAmount;

    protected BigNumber2 estimateValue;

    protected BigNumber2 sensitivityA;

    protected BigNumber2 sensitivityB;

    protected BigNumber2 crossTerm;

    protected BigNumber2 totalSensitivity;

    protected BigNumber2 proofValue;

    protected BigNumber2 acceptedValue;

    protected BigNumber2 resultValue;

    protected BlockCipher evaluationContext;

    protected RandomSource3 evaluationOptions;

    public void Initialize(BigNumber2 baseValue, BigNumber2 factor, BlockCipher context, RandomSource3 options)
    {
        this.baseAmount = baseValue;
        this.factorAmount = factor;
        this.evaluationContext = context;
        this.evaluationOptions = options;
    }

    public void Initialize(LookupPair pair, BlockCipher context, RandomSource3 options)
    {
        // baseAmount comes from the pair's agdj() and factorAmount from its agdi().
        this.Initialize(pair.agdj(), pair.agdi(), context, options);
    }

    public BigNumber2 ComputeEstimate(byte[] first, byte[] second, byte[] third)
    {
        // sensitivityB and forwardAmount are kept in addition to the returned estimate, because
        // ComputeTotalSensitivity reads both later.
        this.sensitivityB = jrj.bzqj(this.evaluationContext, this.baseAmount, first, second, third);
        this.forwardAmount = this.ComputeForwardAmount();
        this.estimateValue = this.factorAmount.anvv(this.forwardAmount, this.baseAmount);
        return this.estimateValue;
    }

    public BigNumber2 ComputeSensitivities(BigNumber2 input)
    {
        this.sensitivityA = jrj.bzqj(this.baseAmount, input);
        // This reads estimateValue, so ComputeEstimate must already have run; this method does not
        // check for that.
        this.crossTerm = jrj.bzqj(this.evaluationContext, this.baseAmount, this.estimateValue, this.sensitivityA);
        this.totalSensitivity = this.ComputeTotalSensitivity();
        return this.totalSensitivity;
    }

    protected BigNumber2 ComputeForwardAmount()
    {
        return jrj.bzqj(this.evaluationContext, this.baseAmount, this.factorAmount, this.evaluationOptions);
    }

    private BigNumber2 ComputeTotalSensitivity()
    {
        BigNumber2 scaled = jrj.bzqj(this.evaluationContext, this.baseAmount, this.factorAmount);
        BigNumber2 exponent = this.crossTerm.anwk(this.sensitivityB).anvv(this.forwardAmount);
        BigNumber2 offset = this.factorAmount.anvv(this.sensitivityB, this.baseAmount).anwk(scaled).anwa(this.baseAmount);
        return this.sensitivityA.anwn(offset).anwa(this.baseAmount).anvv(exponent, this.baseAmount);
    }

    public BigNumber2 BuildFinalValue()
    {
        if (this.estimateValue == null || this.sensitivityA == null || this.totalSensitivity == null)
        {
            throw new djp(StringPool.Lookup(-188387773));
        }
        this.proofValue = jrj.bzqj(this.evaluationContext, this.baseAmount, this.estimateValue, this.sensitivityA, this.totalSensitivity);
        return this.proofValue;
    }

    public bool TryAccept(BigNumber2 candidate)
    {
        if (this.estimateValue == null || this.proofValue == null || this.totalSensitivity == null)
        {
            throw new djp(StringPool.Lookup(-188387612));
        }
        // Only an exact Equals match with the value recomputed from estimate, proof and total
        // sensitivity is stored. A mismatch returns false and leaves acceptedValue as it was, so
        // ComputeResult throws until some call has succeeded.
        if (jrj.bzqk(this.evaluationContext, this.baseAmount, this.estimateValue, this.proofValue, this.totalSensitivity).Equals(candidate))
        {
            this.acceptedValue = candidate;
            return true;
        }
        return false;
    }

    public BigNumber2 ComputeResult()
    {
        // acceptedValue must be set, although the result itself is computed only from baseAmount
        // and totalSensitivity.
        if (this.totalSensitivity == null || this.proofValue == null || this.acceptedValue == null)
        {
            throw new djp(StringPool.Lookup(-188387699));
        }
        this.resultValue = jrj.bzqk(this.evaluationContext, this.baseAmount, this.totalSensitivity);
        return this.resultValue;
    }
}
