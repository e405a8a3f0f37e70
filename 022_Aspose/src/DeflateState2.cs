/// <summary>
/// Holds nine unsigned counters, an integer level and four uint arrays as plain mutable state, with
/// a getter and a setter for each. No member computes anything or checks a value, so any range or
/// consistency between the fields depends on the code that fills them. Fields stay zero or null
/// until they are set.
/// </summary>
internal sealed class DeflateState2
{
    private uint alpha;
    private uint beta;
    private uint gamma;
    private uint delta;
    private uint epsilon;
    private uint zeta;
    private uint eta;
    private uint theta;
    private uint iota;
    private int level;
    /// <summary>
    /// Array setters store the reference they are given, so the caller and this object share the
    /// same array.
    /// </summary>
    private uint[] codes;
    private uint[] lengths;
    private uint[] symbols;
    private uint[] offsets;

    public uint GetAlpha() { return alpha; }
    public void SetAlpha(uint value) { alpha = value; }

    public uint GetBeta() { return beta; }
    public void SetBeta(uint value) { beta = value; }

    public uint GetGamma() { return gamma; }
    public void SetGamma(uint value) { gamma = value; }

    public uint GetDelta() { return delta; }
    public void SetDelta(uint value) { delta = value; }

    public uint GetEpsilon() { return epsilon; }
    public void SetEpsilon(uint value) { epsilon = value; }

    public uint GetZeta() { return zeta; }
    public void SetZeta(uint value) { zeta = value; }

    public uint GetEta() { return eta; }
    public void SetEta(uint value) { eta = value; }

    public uint GetTheta() { return theta; }
    public void SetTheta(uint value) { theta = value; }

    public uint[] GetCodes() { return codes; }
    public void SetCodes(uint[] value) { codes = value; }

    public uint[] GetLengths() { return lengths; }
    public void SetLengths(uint[] value) { lengths = value; }

    public uint GetIota() { return iota; }
    public void SetIota(uint value) { iota = value; }

    public int GetLevel() { return level; }
    public void SetLevel(int value) { level = value; }

    public uint[] GetSymbols() { return symbols; }
    public void SetSymbols(uint[] value) { symbols = value; }

    public uint[] GetOffsets() { return offsets; }
    public void SetOffsets(uint[] value) { offsets = value; }
}
