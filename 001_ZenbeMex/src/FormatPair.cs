/// <summary>
/// Mutable pair of an EffectContext (primary) and an Operand (secondary). Each getter returns what
/// its setter last stored, and null until then.
/// </summary>
internal sealed class FormatPair : kgm
{
    protected EffectContext m_parent;
    protected Operand secondaryFormat;

    public FormatPair()
    {
    }

    public EffectContext GetPrimaryFormat()
    {
        return m_parent;
    }

    public void SetPrimaryFormat(EffectContext value)
    {
        m_parent = value;
    }

    public Operand GetSecondaryFormat()
    {
        return secondaryFormat;
    }

    public void SetSecondaryFormat(Operand value)
    {
        secondaryFormat = value;
    }
}
