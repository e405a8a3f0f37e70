/// <summary>
/// Holds a cipher kind, a hash flag set and an array of rules, which default to bcpa, bqen and
/// null. HasNoRules is true for a null or an empty array, so callers need not test both.
/// </summary>
internal sealed class ProtectionSettings2
{
    internal CipherKind GetAlgorithm()
    {
        return this.algorithm;
    }

    internal void SetAlgorithm(CipherKind d)
    {
        this.algorithm = d;
    }

    internal FlagSet17 GetHash()
    {
        return this.hash;
    }

    internal void SetHash(FlagSet17 d)
    {
        this.hash = d;
    }

    internal ColorConverter4[] GetRules()
    {
        return this.rules;
    }

    internal void SetRules(ColorConverter4[] d)
    {
        this.rules = d;
    }

    internal bool HasNoRules()
    {
        return this.GetRules() == null || this.GetRules().Length == 0;
    }

    private ColorConverter4[] rules;

    private CipherKind algorithm = CipherKind.bcpa;

    private FlagSet17 hash = FlagSet17.bqen;
}
