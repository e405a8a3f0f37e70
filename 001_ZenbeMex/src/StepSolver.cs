/// <summary>
/// Keeps a modulus, basis, target, scope and mode, and runs a fixed sequence of KeyDeriver and
/// BigNumber2 steps whose results stay in fields: ComputeGain, then ComputeCorrection, then Verify,
/// then ComputeEstimate, then ComputeFinal. Each later step reads fields set by earlier ones.
/// Verify, ComputeEstimate and ComputeFinal throw ReaderException when a field they need is still
/// null. ComputeCorrection has no such check and simply uses whatever Gain holds.
/// </summary>
internal sealed class StepSolver
{
    protected BigNumber2 Modulus;
    protected BigNumber2 Basis;
    protected BigNumber2 Target;
    protected RandomSource Mode;
    protected ByteWriter3 Scope;
    protected BigNumber2 PeerValue;
    protected BigNumber2 Shift;
    protected BigNumber2 Gain;
    protected BigNumber2 Residual;
    protected BigNumber2 Corrected;
    protected BigNumber2 Candidate;
    protected BigNumber2 Estimate;
    protected BigNumber2 Final;

    public StepSolver() { }

    public void Configure(BigNumber2 modulus, BigNumber2 basis, BigNumber2 target, ByteWriter3 scope, RandomSource mode)
    {
        Modulus = modulus;
        Basis = basis;
        Target = target;
        Mode = mode;
        Scope = scope;
    }

    public void ConfigureFromPair(KeyPair pair, BigNumber2 target, ByteWriter3 scope, RandomSource mode)
    {
        // Modulus comes from the pair's bkow() and basis from bkov(), in that order.
        Configure(pair.bkow(), pair.bkov(), target, scope, mode);
    }

    public BigNumber2 ComputeGain()
    {
        BigNumber2 factor = KeyDeriver.ayje(Scope, Modulus, Basis);
        // Shift is stored because ComputeCorrected uses it again, so ComputeGain has to run before
        // ComputeCorrection.
        Shift = ComputeShift();
        Gain = factor.euha(Target).eugp(Modulus).eugl(Basis.eugn(Shift, Modulus)).eugp(Modulus);
        return Gain;
    }

    public BigNumber2 ComputeCorrection(BigNumber2 value)
    {
        PeerValue = KeyDeriver.ayje(Modulus, value);
        // Residual is built from the Gain left by ComputeGain.
        Residual = KeyDeriver.ayje(Scope, Modulus, PeerValue, Gain);
        Corrected = ComputeCorrected();
        return Corrected;
    }

    protected BigNumber2 ComputeShift()
    {
        return KeyDeriver.ayje(Scope, Modulus, Basis, Mode);
    }

    private BigNumber2 ComputeCorrected()
    {
        return Target.eugn(Residual, Modulus).euha(PeerValue).eugp(Modulus).eugn(Shift, Modulus);
    }

    public bool Verify(BigNumber2 value)
    {
        if (PeerValue == null || Gain == null || Corrected == null)
        {
            throw new ReaderException(StringTable.cgza(1246042787));
        }
        if (KeyDeriver.ayje(Scope, Modulus, PeerValue, Gain, Corrected).Equals(value))
        {
            // Candidate is recorded only on a match, so after a failed Verify, ComputeEstimate and
            // ComputeFinal keep throwing.
            Candidate = value;
            return true;
        }
        return false;
    }

    public BigNumber2 ComputeEstimate()
    {
        if (PeerValue == null || Candidate == null || Corrected == null)
        {
            throw new ReaderException(StringTable.cgza(1246042693));
        }
        // Needs PeerValue and Corrected from ComputeCorrection and Candidate from a successful
        // Verify.
        Estimate = KeyDeriver.ayjf(Scope, Modulus, PeerValue, Candidate, Corrected);
        return Estimate;
    }

    public BigNumber2 ComputeFinal()
    {
        if (Corrected == null || Candidate == null || Estimate == null)
        {
            throw new ReaderException(StringTable.cgza(1246042881));
        }
        // Final depends only on Corrected and the configured scope and modulus, but the step still
        // requires Candidate and Estimate to be set first.
        Final = KeyDeriver.ayjf(Scope, Modulus, Corrected);
        return Final;
    }
}
