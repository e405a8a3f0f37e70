/// <summary>
/// A UCf subclass that passes its text to the inherited T at index 0 when built, and again from any
/// index on UCfiFM, which returns T's result. It never matches another UCf, returns empty strings
/// from all four text overrides, and reports Inline and Unknown1.
/// </summary>
internal sealed class NCc : UCf
{
    internal NCc(string text)
    {
        this.T(text, 0);
    }

    internal override bool UCfiFM(string text, int index)
    {
        return this.T(text, index);
    }

    internal override bool UCfiFK(UCf other)
    {
        return false;
    }

    protected override string UCfiFL(string text, int index)
    {
        return string.Empty;
    }

    protected override string UCfiFi(string text, int index)
    {
        return string.Empty;
    }

    protected override string UCfiFf(string text, int index)
    {
        return string.Empty;
    }

    protected override string UCfiFQ(string text, int index, int count)
    {
        return string.Empty;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override fCf UCfiFP()
    {
        return fCf.Inline;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ACc UCfiFE()
    {
        return ACc.Unknown1;
    }
}
